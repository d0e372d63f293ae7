using UnityEngine;

/// <summary>
/// The Jeeto VIP 36 wheel: the spin with the ball shown, over the 8 seconds before the game
/// reveals the result, after which a win shows the game's win dialog; the ball is hidden again
/// when betting closes.
/// </summary>
public class WheelR1 : MonoBehaviour
{
    public Transform ball;

    public void SpinWheelSeq1(string luckyNo, int totalWon)
    {
        ball.gameObject.SetActive(true);
        LeanTween.cancel(gameObject);
        LeanTween.rotateAroundLocal(gameObject, Vector3.back, 5 * 360f, 8f).setOnComplete(() =>
        {
            if (totalWon > 0)
                UIManager.Instance.game.GetComponent<GameR>().ShowWindialog(totalWon.ToString());
        });
    }

    public void StopWheelSpin()
    {
        LeanTween.cancel(gameObject);
    }

    public void ResetWheel()
    {
        ball.gameObject.SetActive(false);
    }
}
