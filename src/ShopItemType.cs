/// <summary>
/// Member names are lowercase. ToString returns them exactly, so renaming one changes any text
/// built from it.
/// </summary>
public enum ShopItemType
{	
	money,
	prem,
	convert
}
