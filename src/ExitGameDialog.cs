using UnityEngine;

public class ExitGameDialog : BaseDialog
{
}
