/// <summary>
/// Holds one product row; the underscore fields are language keys, and productName, productDes and
/// productPrice translate them through languageLib on each access, so the shown price text is
/// localised too.
/// </summary>
public class StaticData_ProductItem
{
    public int productId;
    public string _productName;
    public string productName { get { return StaticDataManager.languageLib.GetLanaguage(_productName); } }
    public string _productDes;
    public string productDes { get { return StaticDataManager.languageLib.GetLanaguage(_productDes); } }
    public string _productPrice;
    public string productPrice { get { return StaticDataManager.languageLib.GetLanaguage(_productPrice); } }
    public string netProductId;
    public string productIcon;
    public string productParam1;
    public int prodcutWXPrice;
    public bool isStoreItem;
    public bool isStoreItemMiGu;
    public string miguIdx;
    public string talkingDataIdx;
}
