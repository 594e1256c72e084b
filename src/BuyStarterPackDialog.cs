using UnityEngine;

public class BuyStarterPackDialog : BaseDialog
{
}
