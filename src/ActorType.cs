namespace Assets
{
    /// <summary>
    /// A zombie's kind, as the Type field of datas/Actors holds it.
    /// </summary>
    public enum ActorType
    {
        Normal = 0,
        Fly = 1,
        Bomb = 2
    }
}
