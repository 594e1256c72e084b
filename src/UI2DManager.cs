/*
 * Switches between 2D panels by activating only the one matching an enum value.
 */
using UnityEngine;

public class UI2DManager : SingletonMono<UI2DManager>
{
    public GameObject[] UIList;

    public enum UI2D
    {
        MENU,
        ARCADE,
        VERSUS,
		SHOP,
		SELECTMODE
    }

	public void ShowUI(UI2D ui)
	{
        int current = (int)ui;

		// UIList must follow enum order: SHOP is 3, so only element 3 stays active.
		for(int i = 0; i<UIList.Length; i++)
        {
            UIList[i].SetActive(i == current);
        }
	}
}
