/*
 * Floating damage number built on a TextMesh. Show places it above an enemy and sets its text,
 * color and size by whether the hit is deadly. It then jumps the number sideways over 0.8 s while
 * scaling it up, and destroys it when the jump ends; Update turns it to face the main camera every
 * frame.
 */
using UnityEngine;
using DG.Tweening;

public class HurtImage : MonoBehaviour
{

    void Start()
    {




    }
		
    // Update is called once per frame
    void Update()
    {
        // Takes the camera's rotation and turns it 180 degrees about y so the text faces the
        // camera.
        Vector3 rota = Camera.main.transform.eulerAngles;
        rota.y -= 180;
        transform.eulerAngles = rota;

    }
    public void Show(Transform enemy, float hurtNum, bool isDeadly, bool isBigZombie)
    {
        // Offset 1.5 above the enemy, or 6 for big zombies.
        Vector3 pos = new Vector3(enemy.position.x, enemy.position.y + 1.5f, enemy.position.z);
        if (isBigZombie)
        {
            pos = new Vector3(enemy.position.x, enemy.position.y + 6, enemy.position.z);
        }
        transform.position = pos;
        TextMesh text = GetComponent<TextMesh>();
        // The float is printed as is, so 12.5 damage shows as "12.5".
        text.text = hurtNum + "";
        if (isDeadly)
        {
            text.color = new Color(255f, 0, 0);
        }
        else
        {
            text.color = new Color(255f, 255f, 255f);
        }
        // x / 10 below is integer division: a normal hit draws 15 to 24, possibly negated, and
        // moves 1 unit sideways; a deadly hit draws -10 to 9, moves sideways only at -10 (by -1),
        // and instead rises 1.5 with a higher jump.
        int x = 0;

        if (isDeadly)
        {
            x = UnityEngine.Random.Range(-10, 10);
            text.fontSize = 50;
        }
        else
        {
            text.fontSize = 30;
            x = UnityEngine.Random.Range(15, 25);
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                x *= -1;
            }
        }

        Vector3 endPos = new Vector3(transform.localPosition.x + x / 10, transform.localPosition.y, transform.localPosition.z);
        int jumpPower = 1;
        if (isDeadly)
        {
            jumpPower = 2;
            endPos = new Vector3(transform.localPosition.x + x / 10, transform.localPosition.y + 1.5f, transform.localPosition.z);
        }
        Sequence mySequence = DOTween.Sequence();


        mySequence.Append(transform.DOJump(endPos, jumpPower, 1, 0.8f).SetEase(Ease.Linear).OnComplete(() =>
        {
            Destroy(transform.gameObject);
        }));
        // Starts at 0.1 scale; Insert at time 0 runs the scale-up alongside the jump, to 0.4 for
        // deadly hits and 0.3 otherwise.
        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        if (isDeadly)
        {
            mySequence.Insert(0, transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.8f));
        }
        else
        {
            mySequence.Insert(0, transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.8f));
        }

    }
}
