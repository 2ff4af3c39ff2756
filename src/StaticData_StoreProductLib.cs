/*
 * Loads StoreProductLib.bytes into productList and looks a product up by its numeric id. Each row
 * becomes a StaticData_ProductItem; columns other than name, description and price are trimmed as
 * they are read.
 */
using System.Collections.Generic;
using System.IO;

public class StaticData_StoreProductLib : GameData
{
    public StaticData_ProductItem[] productList;

    public StaticData_StoreProductLib()
    {
        dataName = "StaticData_StoreProductLib";
    }

    public override void InitGameData()
    {
        base.InitGameData();

        List<StaticData_ProductItem> tempList = new List<StaticData_ProductItem>();
        string[] lineStrList = DataUtils.GetString(File.ReadAllBytes(Config.PersistentPath + "/StaticDataTXT/StoreProductLib.bytes")).TrimEnd('\n').Split('\n');
        // Rows start at index 2, past the first two lines, and each must have at least twelve
        // tab-separated columns or the indexing throws.
        for (int i = 2; i < lineStrList.Length; i++)
        {
            string[] itemStrList = lineStrList[i].Split('\t');
            StaticData_ProductItem tempItem = new StaticData_ProductItem();
            tempItem.productId = Fun.GetInt(itemStrList[0]);
            tempItem._productName = itemStrList[1];
            tempItem._productDes = itemStrList[2];
            tempItem.netProductId = itemStrList[3].Trim();
            tempItem.productIcon = itemStrList[4].Trim();
            tempItem._productPrice = itemStrList[5];
            tempItem.productParam1 = itemStrList[6].Trim();
            tempItem.prodcutWXPrice = Fun.GetInt(itemStrList[7]);
            tempItem.isStoreItem = Fun.GetBool(itemStrList[8]);
            tempItem.isStoreItemMiGu = Fun.GetBool(itemStrList[9]);
            tempItem.miguIdx = itemStrList[10].Trim();
            tempItem.talkingDataIdx = itemStrList[11].Trim();
            tempList.Add(tempItem);
        }
        productList = tempList.ToArray();
    }

    public StaticData_ProductItem GetStoreProductById(int id)
    {
        for (int i = 0; i < productList.Length; i++)
        {
            if (productList[i].productId == id)
            {
                return productList[i];
            }
        }
        // Reached when no row has the id; with duplicate ids the earliest row is returned first.
        // InitGameData must have filled productList before any lookup.
        return null;
    }
}
