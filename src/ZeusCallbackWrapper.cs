/*
 * Receives the native SDK's notifications, which arrive as Unity messages addressed to a
 * GameObject by name and to a method by name. Each handler forwards its string payload to the
 * matching ZeusCallback event. CreateSdkManager must run first: it builds the persistent receiver
 * object with this component and caches the shared ZeusCallback. All handlers read that cached
 * reference and set it nowhere else. Handler names must stay as they are, because messages find
 * them by name rather than through code references.
 */
using UnityEngine;

/// <summary>
/// zeus 的回调，这里直接转发调用到zeus_sdk的回调方法
/// 不要修改这个脚本的名字和包名
/// 这个脚本是直接绑定到zeus_sdk的
/// </summary>
public class ZeusCallbackWrapper : MonoBehaviour
{
    /// <summary>
    /// 游戏回调实例
    /// </summary>
    private static ZeusCallback m_ZeusCallBack;

    /// <summary>
    /// Gameobject 对象
    /// </summary>
    private static GameObject obj;

    /// <summary>
    /// 回调对象名称
    /// </summary>
    private const string CALLBACK_COMPONENT_NAME = "CallbackWrapper";

    /// <summary>
    /// 创建SDK管理者
    /// </summary>
    public static void CreateSdkManager()
    {
        if (null == obj)
        {
			// Built only on the first call; DontDestroyOnLoad then keeps it alive across scene
			// loads, so the native side can still find it by name later.
			obj = new GameObject(CALLBACK_COMPONENT_NAME);
			obj.AddComponent<ZeusCallbackWrapper>();
		}
        DontDestroyOnLoad(obj);
		m_ZeusCallBack = ZeusCallback.Instance;
    }

	/// <summary>
	/// zeus sdk 初始化完成回调
	/// 返回值 n 为正整数，sdk 初始化失败，值为错误码 !(n > 0)，sdk 初始化成功
	/// </summary>
	protected void onAresAdSdkInited(string result)
	{
		// The native ad SDK's initialization result arrives here but is raised on onZeusInited.
		// Because ZeusCallback builds every event up front, this check always passes and the
		// payload reaches all current listeners.
		if(null != m_ZeusCallBack.onZeusInited)
		{
			m_ZeusCallBack.onZeusInited.Invoke (result);
		}
	}

	/// <summary>
	/// 激励广告播放完成后回调
	/// </summary>
	protected void onAresAdReward(string result)
	{
        if (null != m_ZeusCallBack.onAresAdReward)
		{
			m_ZeusCallBack.onAresAdReward.Invoke (result);
		}
	}

    /// <summary>
    /// 广告关闭回调
    /// </summary>
    protected void onAresAdClosed(string result)
    {
        if (null != m_ZeusCallBack.onAresAdClosed)
        {
            m_ZeusCallBack.onAresAdClosed.Invoke(result);
        }
    }

    /// <summary>
    /// 广告打开回调
    /// </summary>
    protected void onAresAdOpened(string result)
    {
        if (null != m_ZeusCallBack.onAresAdOpened)
        {
            m_ZeusCallBack.onAresAdOpened.Invoke(result);
        }
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    protected void onAresPay(string result)
	{
		if(null != m_ZeusCallBack.onAresPay)
		{
			m_ZeusCallBack.onAresPay.Invoke (result);
		}
	}

	/// <summary>
	/// 检查支付返回的回调
	/// </summary>
	protected void onAresCheckPay(string result)
	{
		if(null != m_ZeusCallBack.onAresCheckPay)
		{
			m_ZeusCallBack.onAresCheckPay.Invoke (result);
		}
	}

	/// <summary>
	/// 支付初始化返回
	/// </summary>
	protected void onAresPaySdkInited(string result)
	{
		if(null != m_ZeusCallBack.onAresPaySdkInited)
		{
			m_ZeusCallBack.onAresPaySdkInited.Invoke (result);
		}
	}

    /// <summary>
    /// Private, unlike the other handlers, but Unity's name-based messaging reaches methods of any
    /// access level, so the native side can still call it.
    /// </summary>
    private void onPlayerGotoMarket(string result)
    {
        if(null != m_ZeusCallBack.onPlayerGotoMarket)
        {
			m_ZeusCallBack.onPlayerGotoMarket.Invoke(result);
		}
    }

	private void onPlayerUsedCDKey(string result)
    {
        if(null != m_ZeusCallBack.onPlayerUsedCDKey)
        {
			m_ZeusCallBack.onPlayerUsedCDKey.Invoke(result);
		}
    }
}
