using UnityEngine;

public class ShopView : View
{
}
