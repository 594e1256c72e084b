using UnityEngine;

public class BuyDiamondDialog : BaseDialog
{
}
