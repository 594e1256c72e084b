using UnityEngine;

public class AchievementDialog : BaseDialog
{
}
