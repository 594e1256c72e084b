using UnityEngine;

public class DailyLoginDialog : BaseDialog
{
}
