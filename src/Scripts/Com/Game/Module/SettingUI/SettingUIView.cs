/*
 * Builds the settings panel: two tabs switch between the help pages and the credits page, and two
 * sprites act as music and sound switches. Each switch flips its flag in the saved settings,
 * saves, applies both flags to SoundsMgr through SetVolume and redraws both switch sprites.
 * SetVolume is static and reads only the saved settings, so it can be called without a panel
 * instance.
 */
using UnityEngine;
using SaveDataTools;
using Scripts.Com.Game.Consts;
using Scripts.Com.Game.IO.DataSave;

namespace Scripts.Com.Game.Module.SettingUI
{
    /// <summary>
    /// 设置界面：玩家指引（三页，拖动或点圆点翻页）、制作人员页、音乐与音效开关
    /// </summary>
    public class SettingUIView : BaseView
    {
        public PlayerHelp playerHelp;
        private Publisher publisher;
        private UISprite musicSprite;
        private UISprite soundSprite;

        public override void Initialize()
        {
            base.Initialize();
            transform.FindChild("AnchorCenter/Offset/Label").GetComponent<UILabel>().text = UIConst.SettingTitle;
            playerHelp = new PlayerHelp(transform.FindChild("AnchorCenter/Offset/PlayerHelp"));
            publisher = new Publisher(transform.FindChild("AnchorCenter/Offset/Publisher"));
            // The tab object names matter: TabOnClick shows help only for an object named Help, so
            // the credits tab, named Publisher, shows the credits page.
            GameObject help = transform.FindChild("AnchorCenter/Offset/Tabs/Help").gameObject;
            GameObject credits = transform.FindChild("AnchorCenter/Offset/Tabs/Publisher").gameObject;
            help.transform.FindChild("Label").GetComponent<UILabel>().text = UIConst.help;
            credits.transform.FindChild("Label").GetComponent<UILabel>().text = UIConst.Publisher;
            UIEventListener.Get(help).onClick += TabOnClick;
            UIEventListener.Get(credits).onClick += TabOnClick;
            musicSprite = transform.FindChild("AnchorCenter/Offset/Music").GetComponent<UISprite>();
            soundSprite = transform.FindChild("AnchorCenter/Offset/Sound").GetComponent<UISprite>();
            UIEventListener.Get(musicSprite.gameObject).onClick += SwitchOnClick;
            UIEventListener.Get(soundSprite.gameObject).onClick += SwitchOnClick;
            // The panel starts on the help page with the switches drawn from the saved settings.
            ShowHelp(true);
            UpdateSwitch();
        }

        private void TabOnClick(GameObject go)
        {
            // Any name other than Help shows the credits page.
            ShowHelp(go.name == "Help");
            SoundsMgr.instance.ClickPlay();
        }

        private void ShowHelp(bool isHelp)
        {
            playerHelp.SetActive(isHelp);
            publisher.SetActive(!isHelp);
        }

        /// <summary>
        /// 切换音乐或音效开关，保存并生效
        /// </summary>
        private void SwitchOnClick(GameObject go)
        {
            SettingDataMessage setting = GameData.GetDataMessage<SettingDataMessage, SettingDataHandle>();
            // Any object other than the music sprite flips sound; only these two sprites are wired
            // to this handler.
            if (go == musicSprite.gameObject) setting.music = !setting.music;
            else setting.sound = !setting.sound;
            GameData.Save<SettingDataHandle>();
            // Both music and sound are applied again, not only the one that changed.
            SetVolume();
            UpdateSwitch();
            SoundsMgr.instance.ClickPlay();
        }

        private void UpdateSwitch()
        {
            SettingDataMessage setting = GameData.GetDataMessage<SettingDataMessage, SettingDataHandle>();
            // A true flag shows SwitchOn and a false flag shows SwitchOff.
            musicSprite.spriteName = setting.music ? "SwitchOn" : "SwitchOff";
            soundSprite.spriteName = setting.sound ? "SwitchOn" : "SwitchOff";
        }

        /// <summary>
        /// 按保存的设置打开或关闭音乐与音效
        /// </summary>
        public static void SetVolume()
        {
            SettingDataMessage setting = GameData.GetDataMessage<SettingDataMessage, SettingDataHandle>();
            SoundsMgr.instance.SetMusic(setting.music);
            SoundsMgr.instance.SetSound(setting.sound);
        }
    }
}
