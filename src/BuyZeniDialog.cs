using UnityEngine;

public class BuyZeniDialog : BaseDialog
{
}
