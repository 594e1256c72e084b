using UnityEngine;

public class MessageDialog : BaseDialog
{
}
