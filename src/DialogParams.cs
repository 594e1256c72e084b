/*
 * A base type and the per-dialog payloads that DialogManager.Show passes to BaseDialog.Setup. Each
 * subclass carries the text, amounts or callbacks its dialog needs, while the base carries
 * nothing, so Show without params passes null.
 */
using System;

public class DialogParams {

}

public class MessageDialogParams : DialogParams {
	public string msg;
}

public class MessageWithOptionDialogParams : DialogParams {
	public string msg;
	public Action OnOptionButton;
	public Action OnBackButton;
	public string option;
	public string defaultOption;
}

public class BuyZeniDialogParams : DialogParams {
	public int zeni;
}

public class BuyDiamondDialogParams : DialogParams {
	public int diamond;
}

public class BuyStarterPackDialogParams : DialogParams {
	public int zeni;
	public int diamond;
	public string fighter;
}

public class YesNoDialogParams : DialogParams {
	public string msg;
	public Action OnYesOption;
	public Action OnNoOption;
}
