using UnityEngine;

/// <summary>
/// The player's input for one frame, read by the player's states. moveX and moveY run from -1 to 1.
/// PlayerControl makes one in Init and calls UpdateInput at the top of each Update.
/// Keys: arrows or WASD move, J attack, K ki blast, L charge, Space teleport, I block (a press
/// while charging counters).
/// </summary>
public class InputManager
{
    const KeyCode AttackKey = KeyCode.J;
    const KeyCode KiKey = KeyCode.K;
    const KeyCode ChargeKey = KeyCode.L;
    const KeyCode TeleportKey = KeyCode.Space;
    const KeyCode BlockKey = KeyCode.I;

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
        moveX = Input.GetAxisRaw("Horizontal");
        moveY = Input.GetAxisRaw("Vertical");

        // The actions hold while their key is down; blockPress only on the frame it goes down.
        attack = Input.GetKey(AttackKey);
        ki = Input.GetKey(KiKey);
        charge = Input.GetKey(ChargeKey);
        teleport = Input.GetKey(TeleportKey);
        blockHold = Input.GetKey(BlockKey);
        blockPress = Input.GetKeyDown(BlockKey);
    }
}
