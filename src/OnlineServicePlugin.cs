/*
 * Acts as a host plugin that serves an online customer service page in an embedded browser form.
 * Initialize reads this plugin's XML settings from the host's configuration table, picks one
 * server from the telecom or netcom list, and builds the page URL from that server's address and
 * port. GetForm then opens a browser form on that URL, so Initialize must run first. Logon always
 * succeeds and password changes are refused. Dispose closes any forms that are still open.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using PluginInterface;
using ToolsLibrary.util;

namespace OnlineServicePlugin
{
    /// <summary>
    /// 描 述：在线客服
    /// </summary>
    public class OnlineServicePlugin : IPlugin
    {
        /// <summary>
        /// Fixed plugin number, returned by PluginNO.
        /// </summary>
        private int myPluginNO = 5;
        /// <summary>
        /// Also serves as the key that Initialize uses to find this plugin's entry in the host's
        /// HtConfigInfo table.
        /// </summary>
        private string myName = "LorviLia";
        private string myConfigFileName = "LorviLia.xml";
        private string myDescription = "在线客服页面";
        private string myAuthor = "王明";
        /// <summary>
        /// Stays empty until Initialize copies the Text element into it.
        /// </summary>
        private string myText = String.Empty;
        /// <summary>
        /// Starts true, but Initialize sets it false when no configuration is found, or otherwise
        /// to the converted Enable value.
        /// </summary>
        private bool myIsEnable = true;
        private bool myIsNeedLoad = false;
        private Form myPreLoginForm = null;
        private Form myLoginedForm = null;
        /// <summary>
        /// Stays Right unless the configuration contains a DisplayTypes element.
        /// </summary>
        private DisplayTypes myDisplayType = DisplayTypes.Right;
        private string myIpAddress = String.Empty;
        private int myPort = 0;
        private string myCommunicationUrl = string.Empty;
        /// <summary>
        /// Scheme prefix for CommunicationUrl; an Http element in the configuration replaces it.
        /// </summary>
        private string strHttp = "http://";
        private Hashtable myHashConfigSettings = new Hashtable();
        private string mySettingConfigName = "";
        private IPluginHost myHost = null;

        public string Description
        {
            get
            {
                return myDescription;
            }
        }

        /// <summary>
        /// Like the other Set… injection methods here, this accepts the host's delegate and stores
        /// nothing, so this plugin never raises that event.
        /// </summary>
        public void SetMessageEvent(EventHandler _messageEvent)
        {
        }

        public void SetAgencyLogoutEvent(EventAgencyLogOut _AgencyLogoutEvent)
        {

        }

        public void SetLogoutEvent(EventLogOut _LogoutEvent)
        {
        }

        public void SetReLoad(EventReLoad _ReLoad)
        {

        }

        /// <summary>
        /// 菜单作者
        /// </summary>
        public string Author
        {
            get
            {
                return myAuthor;
            }
        }

        public IPluginHost Host
        {
            get { return myHost; }
            set { this.myHost = value; }
        }

        /// <summary>
        /// 菜单编号
        /// </summary>
        public int PluginNO
        {
            get
            {
                return myPluginNO;
            }
        }

        /// <summary>
        /// 菜单名称
        /// </summary>
        public string Name
        {
            get
            {
                return myName;
            }
        }

        /// <summary>
        /// 菜单版本
        /// </summary>
        public string Version
        {
            get
            {
                // Read from the executing assembly on every call, so it reports the built
                // assembly's version rather than a configured one.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// 菜单显示名称
        /// </summary>
        public string Text
        {
            get
            {
                return myText;
            }
        }

        /// <summary>
        /// 插件是否有效
        /// </summary>
        public bool IsEnable
        {
            get
            {
                return myIsEnable;
            }
        }

        /// <summary>
        /// 是否需要验证
        /// </summary>
        public bool IsNeedLoad
        {
            get
            {
                return myIsNeedLoad;
            }
        }

        /// <summary>
        /// 插件显示位置
        /// </summary>
        public DisplayTypes DisplayType
        {
            get
            {
                return myDisplayType;
            }
        }

        /// <summary>
        /// 通讯服务器的IP
        /// </summary>
        public string IpAddress
        {
            get
            {
                return myIpAddress;
            }
        }

        /// <summary>
        /// 通讯服务器的PORT
        /// </summary>
        public int Port
        {
            get
            {
                return myPort;
            }
        }
        /// <summary>
        /// 通讯服务器的url
        /// </summary>
        public string CommunicationUrl
        {
            get
            {
                return myCommunicationUrl;
            }
        }
        

        /// <summary>
        /// 进度条注入方法
        /// </summary>
        /// <param name="_initDataMainForm"></param>
        public void SetProgressEvent(EventInitData _initDataMainForm)
        {
        }

        /// <summary>
        /// 解锁菜单
        /// </summary>
        /// <param name="_UnLock"></param>
        public void SetUnLock(bool _UnLock)
        {
        }

        /// <summary>
        /// 播放音乐
        /// </summary>
        /// <param name="_PlayMessage"></param>
        public void SetPlayMessage(EventPlayMessage _PlayMessage)
        {

        }
        /// <summary>
        /// 关闭实例
        /// </summary>
        public void CloseForm()
        {
        }

        /// <summary>
        /// 参考的其他模块加载后注入
        /// </summary>
        /// <param name="_LockTree"></param>
        public void SetLockTree(EventLockTree _LockTree)
        {
        }
        /// <summary>
        /// 初始化插件
        /// </summary>
        public void Initialize()
        {
            string isEnable = string.Empty;
            string pluginText = string.Empty;
            string curTelecomServer = string.Empty;
            string curNetcomServer = string.Empty;
            string communicationUrl = string.Empty;
            XmlDocument configXml = null;
            // Either the host or its table may be absent; the ?. leaves configXml null when there
            // is no entry under myName or the entry is not a PluginConfigInfo.
            if (myHost != null && myHost.HtConfigInfo != null)
            {
                configXml = (myHost.HtConfigInfo[myName] as PluginConfigInfo)?.XmlDoc;
            }
            // With no configuration the plugin is disabled and every other field keeps its
            // default, including an empty CommunicationUrl.
            if (configXml == null)
            {
                myIsEnable = false;
                return;
            }
            // The root element must be named ConfigInfo; the cast and the lookups that follow
            // depend on it being present.
            XmlElement configInfoElement = (XmlElement)configXml.SelectSingleNode("ConfigInfo");
            // Each optional element is read only when it exists and is trimmed; an absent element
            // leaves its local at string.Empty, or leaves the field at its default.
            if (configInfoElement.SelectSingleNode("Enable") != null)
            {
                isEnable = configInfoElement.SelectSingleNode("Enable").InnerText.Trim();
            }
            if (configInfoElement.SelectSingleNode("Text") != null)
            {
                pluginText = configInfoElement.SelectSingleNode("Text").InnerText.Trim();
            }
            if (configInfoElement.SelectSingleNode("Http") != null)
            {
                strHttp = configInfoElement.SelectSingleNode("Http").InnerText.Trim();
            }
            if (configInfoElement.SelectSingleNode("CommunicationUrl") != null)
            {
                communicationUrl = configInfoElement.SelectSingleNode("CommunicationUrl").InnerText.Trim();
            }
            if (configInfoElement.SelectSingleNode("CurTelecomServer") != null)
            {
                curTelecomServer = configInfoElement.SelectSingleNode("CurTelecomServer").InnerText.Trim();
            }
            if (configInfoElement.SelectSingleNode("CurNetcomServer") != null)
            {
                curNetcomServer = configInfoElement.SelectSingleNode("CurNetcomServer").InnerText.Trim();
            }
            if (configInfoElement.SelectSingleNode("DisplayTypes") != null)
            {
                // The element holds the enum's integer value; int.Parse throws when that text is
                // not a number.
                myDisplayType = (DisplayTypes)int.Parse(configInfoElement.SelectSingleNode("DisplayTypes").InnerText.Trim());
            }

            myIsEnable = Tools.StrToBool(isEnable);
            myText = pluginText;
            int server;
            XmlNode serverNodes;
            // The host's Systems section decides the server list: a CurServer value of 0 selects
            // the telecom elements, and any other value takes the netcom branch.
            if (Tools.StrToInt((string)myHost.ConfigurationInfo.getSection("Systems")["CurServer"]) == 0)
            {
                server = Tools.StrToInt(curTelecomServer);
                serverNodes = configInfoElement.SelectSingleNode("AllTelecomServer");
            }
            else   //网通
            {
                server = Tools.StrToInt(curNetcomServer);
                serverNodes = configInfoElement.SelectSingleNode("AllNetcomServer");
            }
            // A configured index of -1 means pick at random; Next(n) returns 0 to n-1, so with
            // three server children the choice is 0, 1 or 2.
            if (server == -1)
            {
                server = new Random().Next(serverNodes.ChildNodes.Count);
            }
            // Any other value is used directly as a child index into the chosen list.
            XmlElement serverElement = (XmlElement)serverNodes.ChildNodes[server];
            if (serverElement.SelectSingleNode("IPAddress") != null)
            {
                myIpAddress = serverElement.SelectSingleNode("IPAddress").InnerText.Trim();
            }
            if (serverElement.SelectSingleNode("Port") != null)
            {
                myPort = Tools.StrToInt(serverElement.SelectSingleNode("Port").InnerText.Trim());
            }
            myCommunicationUrl = strHttp + myIpAddress + ":" + myPort + "/" + communicationUrl;
        }

        /// <summary>
        /// 插件代理加载
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool AgencyLogon(ref string info)
        {
            // Needs no credentials, so it reports success with a fixed message and leaves all
            // state unchanged.
            info = "登录成功！";
            return true;
        }


        public bool Logon(ref string info)
        {
            // Same fixed success as AgencyLogon; the isLoad path of GetForm does not depend on it.
            info = "登录成功！";
            return true;
        }

        /// <summary>
        /// 插件修改密码
        /// </summary>
        /// <param name="chgpwd">密码类型</param>
        /// <param name="newPWD">新密码</param>
        /// <param name="oldPWD">原密码</param>
        /// <param name="info">反馈信息</param>
        /// <returns></returns>
        public bool chgPWD(ChgPWD chgpwd, string newPWD, string oldPWD, ref string info)
        {
            // Always refuses with a fixed message and returns false.
            info = "此插件不支持修改密码！";
            return false;
        }

        /// <summary>
        /// When isLoad is false, returns the cached pre-login form and creates it again only if it
        /// is null or has been disposed. When isLoad is true, it takes that same path, so both
        /// fields end up holding one form instance.
        /// </summary>
        public Form GetForm(bool isLoad, ref string info)
        {
            if (!isLoad)
            {
                if (myPreLoginForm == null || myPreLoginForm.IsDisposed)
                {
                    // Uses the URL that Initialize built, so the page reflects the server chosen
                    // at initialisation time.
                    myPreLoginForm = new BrowseForm(new Uri(myCommunicationUrl));
                }
                return myPreLoginForm;
            }
            else
            {
                // The recursion goes only one level deep, because the nested call passes false.
                myLoginedForm = this.GetForm(false, ref info);
                return myLoginedForm;
            }
        }

        /// <summary>
        /// 接受信息
        /// </summary>
        /// <param name="pluginCommunicateInfo"></param>
        /// <param name="Plugin"></param>
        public void AcceptInfo(PluginCommunicateInfo pluginCommunicateInfo, IPlugin Plugin)
        {
        }

        #region IPlugin 成员      

        //退出插件
        public void Dispose()
        {
            // Each form is closed only if it exists and has not been disposed; when both fields
            // hold the same form, the second check keeps it from being closed again once the first
            // Close has disposed it.
            if(myPreLoginForm != null && !myPreLoginForm.IsDisposed)
            {
                myPreLoginForm.Close();
            }
            if (myLoginedForm != null && !myLoginedForm.IsDisposed)
            {
                myLoginedForm.Close();
            }
        }

        /// <summary>
        /// 插件配置文件
        /// </summary>
        public string ConfigFileName
        {
            get
            {
                // The host can replace this through the setter; nothing in this class reads it.
                return myConfigFileName;
            }
            set
            {
                myConfigFileName = value;
            }
        }

        /// <summary>
        /// 哈希表配置实体
        /// </summary>
        public Hashtable HashConfigSettings
        {
            get
            {
                // The setter replaces the whole table rather than merging entries into it.
                return myHashConfigSettings;
            }
            set
            {
                myHashConfigSettings = value;
            }
        }

        /// <summary>
        /// 插件配置名称
        /// </summary>
        public string SettingConfigName
        {
            get
            {
                // Starts empty and changes only through the setter.
                return mySettingConfigName;
            }
            set
            {
                mySettingConfigName = value;
            }
        }
        #endregion


    }
}
