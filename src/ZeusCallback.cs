/*
 * Holds one shared set of UnityEvents that carry a string, one event per SDK notification. Game
 * code subscribes through the read-only properties, and ZeusCallbackWrapper raises the same events
 * when the native side reports back. Both sides must go through Instance to meet on one object.
 * Each event is created when the object is built and can never be replaced, so the properties
 * never return null and listeners added early are kept.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 全局回调定义。这里只做类型定义。
/// 各个回调时具有真正含义的命名，由具体项目来做定义。
/// </summary>
public class ZeusCallback
{

	/// <summary>
	/// Created on the first read of Instance and kept for the rest of the run; nothing here ever
	/// resets it.
	/// </summary>
	private static ZeusCallback _instance;

	/// <summary>
	/// 回调类型
	/// </summary>
	public class FSdkCallback : UnityEvent<string> { };
	
	private FSdkCallback m_onZeusInited 	= new FSdkCallback();
	private FSdkCallback m_onAresAdReward 	= new FSdkCallback();
	private FSdkCallback m_onAresPaySdkInited = new FSdkCallback();
	private FSdkCallback m_onAresPay 		= new FSdkCallback();
	private FSdkCallback m_onAresCheckPay 	= new FSdkCallback();
	private FSdkCallback m_onAresAdClosed 	= new FSdkCallback();
	private FSdkCallback m_onAresAdOpened 	= new FSdkCallback();
	private FSdkCallback m_onPlayerGotoMarket 	= new FSdkCallback();
	private FSdkCallback m_onPlayerUsedCDKey 	= new FSdkCallback();
    
	/// <summary>
	/// 大厅SdkStub实例
	/// </summary>
	public static ZeusCallback Instance {
		get {
            if (_instance == null)
            {
                _instance = new ZeusCallback();
            }
            return _instance;
		}
	}

	/// <summary>
	/// zeus sdk 初始化完成回调
	/// 返回值 n 为正整数，sdk 初始化失败，值为错误码 !(n > 0)，sdk 初始化成功
	/// </summary>
	public FSdkCallback onZeusInited
	{
		get { return m_onZeusInited; }
		// The setter is private and empty, so even code inside the class cannot swap the event;
		// subscribers always attach to the object created with the field.
		private set { }
	}

	/// <summary>
	/// 激励广告播放完成后回调
	/// </summary>
	public FSdkCallback onAresAdReward
	{
		get { return m_onAresAdReward; }
		private set { }
	}

	/// <summary>
	/// 支付SDK 初始化完成回调
	/// </summary>
	public FSdkCallback onAresPaySdkInited
	{
		get { return m_onAresPaySdkInited; }
		private set { }
	}

	/// <summary>
	/// 支付回调
	/// 返回信息整理为JSON格式
	/// { "result":"a", "errcode":1 ,"errmsg":"测试消息"}
	/// result这个变量存储的是支付黑盒处理的简单结果
	/// a:支付成功
	/// b:支付失败
	/// c:支付取消
	/// d:支付未知
	/// e:JSON解析错误
	/// f:初始化失败
	/// 
	/// errcode 这个变量存储的是支付返回码
	/// 
	/// errmsg 这个变量(字符串)存储的是支付的原始返回值(跟android方面确定的定义)
	/// </summary>
	public FSdkCallback onAresPay
	{
		get { return m_onAresPay; }
		private set { }
	}

	/// <summary>
	/// 检查支付返回的回调
	/// </summary>
	public FSdkCallback onAresCheckPay
	{
		get { return m_onAresCheckPay; }
		private set { }
	}

    /// <summary>
    /// 广告关闭回调
    /// </summary>
    public FSdkCallback onAresAdClosed
    {
        get { return m_onAresAdClosed; }
        private set { }
    }

    /// <summary>
    /// 广告打开回调
    /// </summary>
    public FSdkCallback onAresAdOpened
    {
        get { return m_onAresAdOpened; }
        private set { }
    }

    public FSdkCallback onPlayerGotoMarket
    {
        get { return m_onPlayerGotoMarket; }
        private set { }
    }

	public FSdkCallback onPlayerUsedCDKey
    {
        get { return m_onPlayerUsedCDKey; }
        private set { }
    }
}
