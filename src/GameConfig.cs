/*
 * Keeps a static catalog of products keyed by EProduct. InitProducts fills it, and callers look
 * entries up either by enum value or by product id string.
 */
using System.Collections.Generic;
using static ZeusSDK;

public class GameConfig
{
    public enum EProduct
    {
        removeAd = 1,
        useCDKey = 2,
        videoAward = 3,
        intersititalAward = 4,
        fiveStars = 5,

        max = 6,
    }
    public const string ZEUS_EVENT_TYPE_VIDEO = "video";
    public const string ZEUS_EVENT_TYPE_INTER = "intertitial";
    static Dictionary<EProduct, FProduct> m_Products = new Dictionary<EProduct, FProduct>();
    /// <summary>
    /// Returns null when the product was never registered, for example before InitProducts runs.
    /// </summary>
    public static FProduct GetProduct(EProduct product)
    {
        FProduct p = null;
        m_Products.TryGetValue(product, out p);
        return p;
    }
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so a second call to this method fails on the first
    /// entry.
    /// </summary>
    public static void InitProducts()
    {
        if (m_Products == null)
        {
            m_Products = new Dictionary<EProduct, FProduct>();
        }
        // Each product id is the enum's numeric value as text, so removeAd gets "1". The string
        // overload of GetProduct matches against these ids.
        m_Products.Add(EProduct.removeAd, new FProduct(((int)EProduct.removeAd).ToString(), "移除广告", "花费6块钱永久去除广告!!", 6, 1));
        m_Products.Add(EProduct.videoAward, new FProduct(((int)EProduct.videoAward).ToString(), "继续游戏", "观看完视频广告后可以继续游戏！", 0, 1));
        m_Products.Add(EProduct.useCDKey, new FProduct(((int)EProduct.useCDKey).ToString(), "继续游戏5次", "获得5次复活机会", 0, 5));
        m_Products.Add(EProduct.intersititalAward, new FProduct(((int)EProduct.intersititalAward).ToString(), "插播广告奖励", "累计观看插播广告10次获得复活机会1次！", 0, 1));
        m_Products.Add(EProduct.fiveStars, new FProduct(((int)EProduct.fiveStars).ToString(), "五星好评奖励", "", 0, 1));
    }
    /// <summary>
    /// Scans the entries linearly. When no id matches, it returns null and leaves productType as
    /// max to mark the miss.
    /// </summary>
    public static FProduct GetProduct(string productId, out EProduct productType)
    {
        productType = EProduct.max;
        foreach (var p in m_Products)
        {
            if (p.Value.productId.Equals(productId))
            {
                productType = p.Key;
                return p.Value;
            }
        }
        return null;
    }
}
