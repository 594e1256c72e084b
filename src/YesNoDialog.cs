using UnityEngine;

public class YesNoDialog : BaseDialog
{
}
