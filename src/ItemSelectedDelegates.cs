/// <summary>
/// Callback signatures for picking a shop or inventory row; each passes the chosen row view.
/// </summary>
public delegate void ShopItemSelectedDelegate(ShopItemRowView rowView);

public delegate void InventoryItemSelectedDelegate(InventoryItemRowView rowView);
