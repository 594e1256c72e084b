using UnityEngine;

public class MessageWithOptionDialog : BaseDialog
{
}
