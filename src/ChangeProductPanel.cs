/*
 * Popup that lists the products a company type can make and lets the player pick one for an
 * industry. ShowView stores the industry and the mode, then RefreshView fills pooled rows cloned
 * from a hidden template. Each row shows either the recipe inputs and processing cost or, in sell
 * mode, the quantity held and the unit sell price. Picking a row records the product on the
 * industry and closes the popup, and closing through the mask after a change invokes
 * OnSelect(true). Init must run before ShowView, because it creates the pool list and the item
 * data table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ChangeProductPanel : PopupUIbase
{
    private ChangeProductItem prefabItem;
    public ChangeProductItem nowSelect;
    private List<ChangeProductItem> items; 
    private PlayerInfo play;
    /// <summary>
    /// Set only when a row picks a product that differs from the industry's current one; the mask
    /// callback treats any non-empty value as a change.
    /// </summary>
    public string selectID = string.Empty;
    public UnityAction<bool> OnSelect;
    public bool isSell;
    private MellaZo.XmlData comData;
    private MellaZo.XmlData itemData;
    private Industry industry;
    public override void Init()
    {
        base.Init();

        OnClickMaskCallback(() =>
        {
            if (selectID != string.Empty)
            {
                OnSelect.Invoke(true);
            }
            HideView();
        });
        
        
        // The template row sits three children deep under the first child. It stays hidden and is
        // only cloned.
        prefabItem = transform.GetChild(0).GetChild(0).GetChild(0).Find("ChangItem").GetComponent<ChangeProductItem>();

        items = new List<ChangeProductItem>();
        prefabItem.HideView();

        comData = new MellaZo.XmlData("Company");
        itemData = new MellaZo.XmlData("Item");
    }


    public void ShowView(Industry industry, bool isSell =false)
    {
        this.isSell = isSell;
        this.industry = industry;
        RefreshView();
        base.ShowView();
    }
  

    public void RefreshView()
    {
        HideAll();

        play = GetObject<PlayerInfo>();
        // Rows are indexed in step with the product list of the company's type, so pooled row i
        // shows product i. Pooled rows past the end of the list stay hidden after HideAll.
        for (int i =0; i < play.SatManage.products[industry.com.typeid].Count;i++)
        {
            ChangeProductItem gm;
            var showname = itemData[play.SatManage.products[industry.com.typeid][i]]["name"];
            var productId = play.SatManage.products[industry.com.typeid][i];
            if (isSell==false)
            {
                // A row is cloned only when the pool is shorter than the list. Clones share the
                // template's parent and are initialized once before being pooled.
                if (i >= items.Count)
                {
                    var go = GameObject.Instantiate(prefabItem.gameObject);
                    gm = go.GetComponent<ChangeProductItem>();
                    gm.transform.SetParent(prefabItem.transform.parent, false);
                    gm.Init();
                    items.Add(gm);
                    
                }
                else
                {
                    gm = items[i];
                }
                
                // Each recipe entry has the form "id|amount", and entries are separated by ';'. An
                // id of "-1" leaves its slot null, and the extra last slot holds the processing
                // cost. FindAll then drops the nulls, so "101|2;-1|0" yields the line for item 101
                // plus the cost line.
                var makeNeed = itemData[play.SatManage.products[industry.com.typeid][i]
                ]["makeneed"].Split(';');
                var co = new string[makeNeed.Length + 1];
                for (int j = 0; j < makeNeed.Length; j++)
                {
                    var temp = makeNeed[j].Split('|');
                    if (temp[0] == "-1")
                    {
                        continue;
                    }
                    co[j] = itemData[temp[0]]["name"] + "x" +
                              MellaZo.MyConvert.StringToFloat(temp[1]);
                }

                // The cost shown is the item's base makecost multiplied by the player's cost
                // addition for this product and company type.
                co[makeNeed.Length] = "加工成本:" + MellaZo.MyConvert.StringToFloat(itemData[productId]["makecost"]) * GetObject<PlayerInfo>().GetMakeCostAddition(productId, industry.com.typeid);
                co = System.Array.FindAll(co, c => c != null);

                gm.SetText(showname, itemData[productId]["icon"], co, false);

                // The closure captures this row and its product id, so each row sets its own
                // product. The previously selected row is deselected first.
                gm.OnSelect = () =>
                {
                    nowSelect.CancelSelect();
                    if (productId != industry.productId)
                    {
                        selectID = productId;
                        industry.SetProductId(productId);
                    }

                    nowSelect = gm;

                    HideView();
                };

                // The row for the industry's current product becomes nowSelect and is marked
                // through OnClick(false) when the list is built.
                if (industry.productId == play.SatManage.products[industry.com.typeid][i])
                {
                    nowSelect = gm;
                    gm.OnClick(false);
                }
            }
            else
            {
                if (i >= items.Count)
                {
                    var go = GameObject.Instantiate(prefabItem.gameObject);
                    gm = go.GetComponent<ChangeProductItem>();
                    gm.transform.SetParent(prefabItem.transform.parent, false);
                    gm.Init();
                    items.Add(gm);
                }
                else
                {
                    gm = items[i];
                }
                
                // Sell mode shows two lines: the quantity in the player's packet and the unit sell
                // price for this company type, both formatted with no decimals.
                gm.SetText(showname, itemData[productId]["icon"], new[]
                {GetObject<PlayerInfo>().packet.getNum(productId).ToString("F0"), "单价:" + GetObject<PlayerInfo>().GetItemSellPrice(productId, industry.com.typeid).ToString("F0")},isSell);

                gm.OnSelect = () =>
                {
                    nowSelect.CancelSelect();
                    if (productId != industry.productId)
                    {
                        selectID = productId;
                        industry.SetProductId(productId);
                    }

                    nowSelect = gm;

                    HideView();
                };

                if (industry.productId == play.SatManage.products[industry.com.typeid][i])
                {
                    nowSelect = gm;
                    gm.OnClick(false);
                }
            }
            
            
            gm.ShowView();
        }
    }

    /// <summary>
    /// Only hides rows. They stay in the pool, and the next RefreshView reuses them by index.
    /// </summary>
    public void HideAll()
    {
        for (int i =0; i < items.Count;i++)
        {
            items[i].HideView();
        }
    }
}
