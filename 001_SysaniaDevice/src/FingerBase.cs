/*
 * Common base for the fingerprint readers. Subclasses supply init, Open, Close, capture, matching
 * and template reads. The base carries prompt and sound helpers, reader identity strings and
 * delegates that the host fills in. Deleting, clearing and changeStopState do nothing by default,
 * and both delete calls report true.
 */
namespace Sysania.Device
{
    using DalsaVo;
    using System;
    using System.Collections.Generic;

    public abstract class FingerBase: IFingerDevice, IDevice
    {
        protected bool inited;

        protected bool opened;

        public Action<string> callback { get; set; }

        protected string errorMsg = "";

        public Func<List<FingerFinder>> getAllFigner;

        /// <summary>
        /// SyChipDevice calls this after a capture with the user id and the template; a false
        /// result becomes a save-failure message.
        /// </summary>
        public Func<int, byte[], bool> addFingerAction;

        protected void sound(string src)
        {

            SoundPlayer.playFile(src, true);
        }

        public virtual int fingerDataType
        {
            get
            {
                return 0;
            }
        }

        public abstract byte[] getFingerData(int userId);
        public abstract int recognize();
        public abstract string recordFinger(int userId);

        protected void doCallback(string src)
        {
            // Prompts are dropped silently when no callback is set.
            if (callback != null)
            {
                callback(src);
            }
        }

        public abstract void init(string Com);
        public abstract bool Open();
        public abstract void Close();

        public string version { get; set; }

        public string name { get; set; }

        public string mode { get; set; }

        public virtual void changeStopState(bool stop)
        {
            
        }

        public virtual bool dltFingerByUserId(int userId)
        {
            return true;
        }

        public virtual bool clearFingerData()
        {
            return true;
        }
    }
}
