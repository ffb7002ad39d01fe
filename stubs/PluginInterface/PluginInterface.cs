// 替身：客户端程序的插件契约（PluginInterface），原件无法取得；只含本插件实现或宿主调用的成员。
using System;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace PluginInterface
{
    public delegate void EventAgencyLogOut();
    public delegate void EventLogOut();
    public delegate void EventReLoad();
    public delegate void EventInitData();
    public delegate void EventPlayMessage();
    public delegate void EventLockTree();

    /// <summary>
    /// 插件显示位置
    /// </summary>
    public enum DisplayTypes
    {
        Right
    }

    /// <summary>
    /// 密码类型
    /// </summary>
    public enum ChgPWD
    {
    }

    /// <summary>
    /// 插件间通讯信息
    /// </summary>
    public class PluginCommunicateInfo
    {
    }

    /// <summary>
    /// 插件配置实体
    /// </summary>
    public class PluginConfigInfo
    {
        private XmlDocument myXmlDoc = null;

        /// <summary>
        /// 插件配置文档
        /// </summary>
        public XmlDocument XmlDoc
        {
            get
            {
                return myXmlDoc;
            }
            set
            {
                myXmlDoc = value;
            }
        }
    }

    /// <summary>
    /// 宿主的系统配置，按配置节存放
    /// </summary>
    public class ConfigurationInfo
    {
        private Hashtable mySections = new Hashtable();

        /// <summary>
        /// 取配置节的键值表，没有时新建
        /// </summary>
        public Hashtable getSection(string name)
        {
            if (!mySections.ContainsKey(name))
            {
                mySections[name] = new Hashtable();
            }
            return (Hashtable)mySections[name];
        }
    }

    /// <summary>
    /// 插件宿主
    /// </summary>
    public interface IPluginHost
    {
        /// <summary>
        /// 插件名称到 PluginConfigInfo 的表
        /// </summary>
        Hashtable HtConfigInfo { get; }

        ConfigurationInfo ConfigurationInfo { get; }
    }

    /// <summary>
    /// 插件
    /// </summary>
    public interface IPlugin
    {
        string Description { get; }
        string Author { get; }
        IPluginHost Host { get; set; }
        int PluginNO { get; }
        string Name { get; }
        string Version { get; }
        string Text { get; }
        bool IsEnable { get; }
        bool IsNeedLoad { get; }
        DisplayTypes DisplayType { get; }
        string IpAddress { get; }
        int Port { get; }
        string CommunicationUrl { get; }
        string ConfigFileName { get; set; }
        Hashtable HashConfigSettings { get; set; }
        string SettingConfigName { get; set; }

        void SetMessageEvent(EventHandler _messageEvent);
        void SetAgencyLogoutEvent(EventAgencyLogOut _AgencyLogoutEvent);
        void SetLogoutEvent(EventLogOut _LogoutEvent);
        void SetReLoad(EventReLoad _ReLoad);
        void SetProgressEvent(EventInitData _initDataMainForm);
        void SetUnLock(bool _UnLock);
        void SetPlayMessage(EventPlayMessage _PlayMessage);
        void SetLockTree(EventLockTree _LockTree);
        void CloseForm();
        void Initialize();
        bool AgencyLogon(ref string info);
        bool Logon(ref string info);
        bool chgPWD(ChgPWD chgpwd, string newPWD, string oldPWD, ref string info);
        Form GetForm(bool isLoad, ref string info);
        void AcceptInfo(PluginCommunicateInfo pluginCommunicateInfo, IPlugin Plugin);
        void Dispose();
    }
}
