/*
 * Stores the music and sound on/off flags; a fresh save turns both on, and Load and Save pass
 * straight to the base handler.
 */
using System;
using SaveDataTools;


namespace Scripts.Com.Game.IO.DataSave
{
    public class SettingDataHandle : DataHandle<SettingDataMessage>
    {
        public SettingDataHandle():base()
        {

        }

        public override void Initialize()
        {
            baseMessageData = new SettingDataMessage();
            baseMessageData.music = true;
            baseMessageData.sound = true;
            base.Initialize();
        }

        public override void Load()
        {
            base.Load();
        }



        public override bool Save()
        {
            return base.Save();
        }
    }

    [System.Serializable]
    public class SettingDataMessage : BaseMessageData
    {
        public bool music;

        public bool sound;

    }



}
