/// <summary>
/// The player's input for one frame, read by the player's states. moveX and moveY run from -1 to 1.
/// </summary>
public class InputManager
{
    public float moveX;
    public float moveY;

    public bool attack;
    public bool ki;
    public bool charge;
    public bool teleport;
    public bool blockPress;
    public bool blockHold;

    public void UpdateInput()
    {
    }
}
