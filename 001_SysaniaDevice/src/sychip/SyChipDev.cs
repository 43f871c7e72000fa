/*
 * Drives a serial fingerprint module through request and reply pairs. Public methods send a
 * command through the serial object, then block the caller on one shared AutoResetEvent for up to
 * 15 seconds. Replies arrive through a static callback event and are dispatched by command to
 * handlers. The handlers play a voice prompt, store results in fields (fingerChar,
 * autoSearchUserFingerIndex, waitDltFingerResult) and signal the event. Setup loads the port
 * configuration, builds the factory and serial objects and writes three system parameters. One
 * event and one set of result fields serve every operation, so only one operation may be
 * outstanding at a time.
 */
using System;
using System.Collections.Generic;
using Zallaro.Serial.FingerModule;
using Zallaro.Serial.FingerModule.Sy;
using Zallaro.Serial;
using System.Linq;
using System.Threading;
using Landevia.Utils;
using System.Threading.Tasks;
using DalsaVo;

namespace Sysania.Device.sychip
{
    public class SyChipDev
    {
        #region 字段

        /// <summary>
        /// Refers to the same SyFactory object as instanceSyFactory, seen through its factory
        /// interface; the serial object is obtained from it, and the reply handlers call node() on
        /// it.
        /// </summary>
        private IFingerAbstractFactory<SyChipSerial, KeyValuePair<SyOrderEnum, List<byte>>, SySignCode> iFingerFactory;

        /// <summary>
        /// 一个串口对象
        /// </summary>
        private ISynoChipSerial<IAbstractFactory<KeyValuePair<SyOrderEnum, List<byte>>, SySignCode>> syChipSerial;

        /// <summary>
        /// 仪器对象(处理业务)
        /// </summary>
        private SyFactory<SyChipSerial> instanceSyFactory;

        /// <summary>
        /// 串口打开状态 打开 - true 关闭-false
        /// </summary>
        private bool syChipSerialState;

        /// <summary>
        /// Buffer number used for upChar requests; sendLoadChar overwrites it, so the RegModle
        /// success path and the upload retry in proUpChar both use the buffer loaded last (default
        /// 0x02).
        /// </summary>
        private byte upBufferIndex = 0x02;
        /// <summary>
        /// 符合条件 0x00-0x63
        /// </summary>
        private ushort ctl_params = 0x12;

        /// <summary>
        /// 有效模板 0-1023
        /// </summary>
        private ushort idNum = 0xffff;

        /// <summary>
        /// 参数
        /// </summary>
        private ushort param1 = 0x07;

        // 用于异步请求 超时 保存采集指纹
        private byte grades = 0x00;
        /// <summary>
        /// Written by the delete and empty reply handlers and read by the waiting caller after
        /// WaitOne; volatile makes that cross-thread read see the latest write.
        /// </summary>
        private volatile bool waitDltFingerResult = false;
        /// <summary>
        /// Any handler's Set releases whichever wait is pending, and a Set that arrives after a
        /// wait has timed out stays signaled, so the next WaitOne returns at once.
        /// </summary>
        private AutoResetEvent autoResetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Replaced on each autoSearchUser call and passed to Task.Run, where the token only takes
        /// effect if it is cancelled before the search delegate starts.
        /// </summary>
        private CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// -1 means no match; proAutoSearchWithEcho overwrites it only on a zero reply status.
        /// </summary>
        private int autoSearchUserFingerIndex = -1;
        /// <summary>
        /// Upper bound in milliseconds for every WaitOne (15000 ms = 15 s); on timeout the caller
        /// gets whatever the result field holds at that moment.
        /// </summary>
        private int deviceResponseTime = 15000;

        /// <summary>
        /// 0xffff is above the 1024 limit checked in proAutoLog, so the final load step is skipped
        /// until registerFingerprint stores a real index.
        /// </summary>
        private ushort currentRegisterFingerprintIndex = 0xffff;

        #endregion 字段

        #region 业务

        /// <summary>
        /// 构造函数
        /// </summary>
        public SyChipDev(string configFileName = null)
        {
            // A blank name keeps whatever SerialPortConfig.instance already holds; only a
            // non-blank name reloads it.
            if (!string.IsNullOrWhiteSpace(configFileName))
                SerialPortConfig.instance.init(configFileName);
            // When the configuration failed, the constructor returns with the factory and serial
            // objects still null. isOpen then reports false, and any operation that reaches
            // syChipSerial throws NullReferenceException; init reports this case as false instead.
            if (!SerialPortConfig.instance.result)
                return;

            // The handler is attached to a static event, so removing it before adding it keeps
            // this instance subscribed only once when init repeats the setup.
            SyChipSerial.callBackOfRes -= CallBackOfRes;
            SyChipSerial.callBackOfRes += CallBackOfRes;

            instanceSyFactory = new SyFactory<SyChipSerial>();

            iFingerFactory = instanceSyFactory;

            // 串口操作类
            syChipSerial = iFingerFactory.getSynoChipSerial();

            // Port parameters are written only when both the serial object and its factory link
            // exist; otherwise the objects stay built but unconfigured.
            if (syChipSerial != null && syChipSerial.syFactory != null)
            {
                initSerial();
            }
        }


        /// <summary>
        /// 设置对象
        /// </summary>
        /// <param name="configFileName"></param>
        /// <returns></returns>
        public bool init(string configFileName)
        {
            if (!string.IsNullOrWhiteSpace(configFileName))
                SerialPortConfig.instance.init(configFileName);
            if (!SerialPortConfig.instance.result)
                return false;

            SyChipSerial.callBackOfRes -= CallBackOfRes;
            SyChipSerial.callBackOfRes += CallBackOfRes;

            instanceSyFactory = new SyFactory<SyChipSerial>();

            iFingerFactory = instanceSyFactory;

            // 串口操作类
            syChipSerial = iFingerFactory.getSynoChipSerial();

            if (syChipSerial != null && syChipSerial.syFactory != null)
            {
                initSerial();
                return true;
            }
            // False means the serial object or its factory link was missing, so initSerial did not
            // run; the fields assigned above keep their new values.
            return false;
        }

        /// <summary>
        /// 设备是否打开
        /// </summary>
        /// <returns></returns>
        public bool isOpen()
        {
            // False when no factory exists (failed configuration, or after close nulls it);
            // otherwise reports the underlying port's IsOpen.
            return instanceSyFactory?.seriaPort.IsOpen ?? false;
        }

        /// <summary>
        /// 初始化设置文件
        /// </summary>
        private void initSerial()
        {
            // 设置波特率
            syChipSerial.getEcho();
            // Each write comes 200 ms after the previous one; the echo goes first, and its reply
            // sets syChipSerialState in CallBackOfRes.
            Thread.Sleep(200);
            var _data = new List<byte>();
            _data.Add((byte)0x04);
            // The baud rate is sent as a multiple of 9600: 57600 / 9600 = 6, and [0] takes the
            // int's low byte on a little-endian machine, so the pair written is 0x04, 0x06.
            var _buad = BitConverter.GetBytes(SerialPortConfig.instance.BaudRate / 9600)[0];
            _data.Add(_buad);
            syChipSerial.setSysPara(_data);

            _data.Clear();
            Thread.Sleep(200);
            _data.Add((byte)0x06);
            // Uses the same encoding in units of 64: a package length of 128 gives 128 / 64 = 2,
            // so the pair written is 0x06, 0x02.
            _data.Add(BitConverter.GetBytes(SerialPortConfig.instance.DataPackageLength / 64)[0]);
            syChipSerial.setSysPara(_data);

            _data.Clear();
            Thread.Sleep(200);
            _data.Add((byte)0x05);
            // SafetyLevel is sent unscaled, cut down to its low byte.
            _data.Add(BitConverter.GetBytes(SerialPortConfig.instance.SafetyLevel)[0]);
            syChipSerial.setSysPara(_data);

            Thread.Sleep(200);
        }

        #region 回调方法

        /// <summary>
        /// 回调
        /// </summary>
        /// [SySignCode.Response1,[发送的命令 响应的内容]]
        /// <param name="curntComd">枚举类型</param>
        /// <param name="rs"></param>
        private void CallBackOfRes(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Each handled reply calls node() on the factory, except that in the UpChar case
            // proUpChar runs before it. Read, Write, AutoClosePower, Cancel, LOSS and unknown
            // commands do nothing at all. The GetImage, GenChar, RegModle and AutoEnroll paths
            // index the status entry directly and call First() on it, so they throw if the key is
            // missing or its list is empty.
            switch (curntComd)
            {
                case SyOrderEnum.GetImage:  // 0x01 
                    iFingerFactory.node();
                    // The status is read but not acted on, so a failed image or feature step
                    // triggers no prompt and no Set.
                    var s = rs[SySignCode.ReplyStauts].First(); // 获取采集图像是否成功
                    break;
                case SyOrderEnum.GenChar: // 02
                    iFingerFactory.node();
                    var te = rs[SySignCode.ReplyStauts].First(); // 获取特征是否成功
                    break;
                case SyOrderEnum.RegModle: // 0x07
                    iFingerFactory.node();
                    var ss = rs[SySignCode.ReplyStauts].First(); // 注册模板是否成功
                    // Only a zero status continues; a successful merge immediately requests upload
                    // of the template from upBufferIndex.
                    if (ss != 0x00) // 失败
                    {
                        break;
                    }
                    sendUpChar(upBufferIndex);
                    break;
                case SyOrderEnum.UpChar: //  08
                    proUpChar(curntComd, rs);
                    iFingerFactory.node();
                    break;
                case SyOrderEnum.DelChar:
                    iFingerFactory.node();
                    proDeletChar(curntComd, rs);
                    break;
                case SyOrderEnum.Empty:
                    iFingerFactory.node();
                    proEmpty(curntComd, rs);
                    break;
                case SyOrderEnum.DownLoadChar:
                    iFingerFactory.node();
                    break;
                case SyOrderEnum.Sear:
                    iFingerFactory.node();
                    break;
                case SyOrderEnum.AutoEnroll:
                    iFingerFactory.node();
                    proAutoLog(curntComd, rs);
                    break;
                case SyOrderEnum.AutoSear:
                case SyOrderEnum.AutoSearWithEcho:
                    iFingerFactory.node();
                    proAutoSearchWithEcho(curntComd, rs);
                    break;
                case SyOrderEnum.SetPara:
                    iFingerFactory.node();
                    break;
                case SyOrderEnum.Echo:
                    iFingerFactory.node();
                    // The echo reply marks the serial link as answered; close resets this flag.
                    syChipSerialState = true;
                    break;
                case SyOrderEnum.Read:
                    break;
                case SyOrderEnum.Write:
                    break;
                case SyOrderEnum.AutoClosePower:
                    break;
                case SyOrderEnum.Cancel:
                case SyOrderEnum.LOSS:
                default:
                    break;
            }
        }


        /// <summary>
        /// 发送自动注册命令。 autoLogin
        /// </summary>
        /// <param name="indexId"></param>
        /// <param name="count"></param>
        /// <param name="ctl_params"></param>
        private void sendAutoLogin(ushort indexId, byte count, ushort ctl_params = 0x12)
        {
            // A cancel goes out ahead of the enrollment command, with 200 ms before and after it,
            // so registerFingerprint spends about 400 ms here before it starts waiting.
            Thread.Sleep(200);
            syChipSerial.cancel();
            Thread.Sleep(200);
            syChipSerial.autoLogin(indexId, count, ctl_params);
        }

        /// <summary>
        /// Declared async void, so the caller cannot await it and regains control once Task.Run is
        /// scheduled; the search result comes back only through proAutoSearchWithEcho.
        /// </summary>
        private async void sendComparison(byte grades, ushort idNum, ushort ctl_params)
        {
            // 1:n比对， 搜索用户
            playVoice(VoiceNames.VerifyAdminFinger);
            await Task.Run(() =>
            {
                syChipSerial.autoSearch(grades, idNum, ctl_params);
            }, cts.Token).ContinueWith((t) =>
            {
                Console.WriteLine("任务执行完成并关闭");
            });
        }

        /// <summary>
        ///发送加载指纹到缓冲区命令。命令
        /// </summary>
        /// <param name="finggerIndex">指纹库编号</param>
        /// <param name="bufferIndex">char 缓冲区号</param>
        private void sendLoadChar(ushort finggerIndex, byte bufferIndex = 0x02)
        {
            // The buffer number is remembered so that later upChar requests, after RegModle or on
            // an upload retry, use the same buffer.
            upBufferIndex = bufferIndex;
            syChipSerial.loadChar(upBufferIndex, finggerIndex);
        }

        /// <summary>
        ///调用上传指纹命令（模板）。命令
        /// </summary>
        /// <param name="bufferIndex">char 缓冲区号</param>
        private void sendUpChar(byte bufferIndex)
        {
            syChipSerial.upChar(bufferIndex);
        }

        /// <summary>
        /// 删除指纹命令。命令
        /// </summary>
        /// <param name="fingerIndex">指纹库编号</param>
        /// <param name="count">删除个数</param>
        private void sendDeletChar(ushort fingerIndex, ushort count = 1)
        {
            syChipSerial.deletChar(fingerIndex, count);
        }


        /// <summary>
        /// 处理自动注册业务
        /// </summary>
        /// <param name="curntCmd"></param>
        /// <param name="rs"></param>
        private void proAutoLog(SyOrderEnum curntCmd, Dictionary<SySignCode, List<byte>> rs)
        {
            // The first status byte is the result code. 0x26 plays the timeout prompt and returns
            // without Set, so the registering caller waits the full 15 s and gets an empty
            // fingerChar.
            if (rs[SySignCode.ReplyStauts].First() == 0x26)
            {
                // 超时
                playVoice(VoiceNames.EnterTheTimeout);
                return;
            }
            // The codes 0x22, 0x27 and 0x1f each play a prompt, pause 2 s inside the callback and
            // then Set, so the caller returns after that pause with no template data.
            if (rs[SySignCode.ReplyStauts].First() == 0x22)
            { // 模板已存在

                playVoice(VoiceNames.TemplateExists);
                Thread.Sleep(2000);
                autoResetEvent.Set();
                return;
            }
            if (rs[SySignCode.ReplyStauts].First() == 0x27)
            {
                // 指纹已存在
                playVoice(VoiceNames.FingerprintAlreadyExists);
                Thread.Sleep(2000);
                autoResetEvent.Set();
                return;
            }
            // A zero status with three bytes is a progress report: second byte 0x03 with third
            // byte 0x01 or 0x02 selects the second or third press prompt; the first-press prompt
            // is not chosen here.
            if (rs[SySignCode.ReplyStauts].First() == 0x00)
            {
                // 指纹录入过程返回成功,
                if (rs[SySignCode.ReplyStauts].Count == 0x03 && rs[SySignCode.ReplyStauts][1] == 0x03 && rs[SySignCode.ReplyStauts][2] == 0x01)
                {
                    playRegistrationVoice(2);
                }
                else if (rs[SySignCode.ReplyStauts].Count == 0x03 && rs[SySignCode.ReplyStauts][1] == 0x03 && rs[SySignCode.ReplyStauts][2] == 0x02)
                {
                    playRegistrationVoice(3);
                }

                // 指纹录入最后一步，加载指纹到缓冲区中，再使用上传命令上传
                if (rs[SySignCode.ReplyStauts].Count == 0x3 && rs[SySignCode.ReplyStauts][1] == 0x06 && rs[SySignCode.ReplyStauts][2] == 0xf2 && currentRegisterFingerprintIndex < 1024)
                {
                    sendLoadChar(currentRegisterFingerprintIndex, 0x02);
                }
            }
            else if (rs[SySignCode.ReplyStauts].First() == 0x1f)
            {
                // 指纹库已满
                playVoice(VoiceNames.fingerprintIsFull);
                Thread.Sleep(2000);
                autoResetEvent.Set();
            }
        }
        /// <summary>
        /// 处理搜索用户返回数据
        /// </summary>
        /// <param name="curntComd"></param>
        /// <param name="rs"></param>
        private void proAutoSearchWithEcho(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Every path breaks, so only the first entry enumerated is examined, and a first entry
            // that is not a status entry plays the failure prompt.
            foreach (var kp in rs)
            {
                if (kp.Key == SySignCode.ReplyStauts && kp.Value.First() == 0x00)
                {
                    playVoice(VoiceNames.VerifySuccess);
                    // The matched template number sits big-endian in status bytes [2] and [3], and
                    // reversing them suits ToUInt16 on a little-endian machine. For 00 05 01 2C,
                    // the bytes 01 2C become 2C 01 and read as 0x012C = 300. Fewer than four bytes
                    // makes GetRange throw.
                    autoSearchUserFingerIndex = BitConverter.ToUInt16(kp.Value.GetRange(2, 2).ToArray().Reverse().ToArray(), 0);
                    Logger.Info(string.Format($"当前搜索验证结果：{BitConverter.ToString(kp.Value.ToArray())}"));
                    break;
                }
                if (kp.Key == SySignCode.ReplyStauts && kp.Value.First() == 0x26)
                {
                    //超时
                    playVoice(VoiceNames.EnterTheTimeout);
                    break;
                }

                playVoice(VoiceNames.VerifyFailed);
                break;
            }
            // Set on success, timeout and failure alike, so autoSearchUser returns promptly with
            // the index or with -1.
            autoResetEvent.Set();
        }


        /// <summary>
        /// 处理上传模板指纹数据，处理返回数据
        /// </summary>
        /// <param name="curntComd"></param>
        /// <param name="rs"></param>
        private void proUpChar(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Response1 and Response2 packets are appended to fingerChar in arrival order, and
            // other keys are skipped. fingerChar is null until registerFingerprint or
            // upLoadFingerData creates it.
            foreach (var kp in rs)
            {
                if (kp.Key == SySignCode.Response1 || kp.Key == SySignCode.Response2)
                {
                    fingerChar.AddRange(kp.Value);
                    if (kp.Key == SySignCode.Response2)
                    {
                        Console.WriteLine("上传指纹完成：" + fingerChar.Count);
                        // When the factory's status is false at the last packet, the collected
                        // bytes are dropped and the same buffer is requested again without Set, so
                        // the caller keeps waiting within its 15 s limit.
                        if (!instanceSyFactory.status)
                        {
                            fingerChar.Clear();

                            sendUpChar(upBufferIndex);
                            Thread.Sleep(200);
                            break;
                        }
                        playVoice(VoiceNames.FingerRecordSucess);
                        autoResetEvent.Set();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 处理上传的图像数据
        /// </summary>
        /// <param name="curntComd"></param>
        /// <param name="rs"></param>
        private void proImgData(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Assembles packets the same way as proUpChar, but into fingerImg; the Response2
            // packet closes the image, calls node() and passes the accumulated bytes to
            // ImageHelper.CreateBitmap.
            foreach (var kp in rs)
            {
                if (kp.Key == SySignCode.Response1 || kp.Key == SySignCode.Response2)
                {
                    fingerImg.AddRange(kp.Value);
                    if (kp.Key == SySignCode.Response2)
                    {
                        iFingerFactory.node();
                        ImageHelper.CreateBitmap(fingerImg.ToArray()); //  创建bmp图像
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 处理删除用户指纹
        /// </summary>
        /// <param name="curntComd"></param>
        /// <param name="rs"></param>
        private void proDeletChar(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            foreach (var kp in rs)
            {
                // Only a zero status sets the result and the event; any other status leaves both
                // untouched, so the caller waits the full 15 s and gets false.
                if (kp.Key == SySignCode.ReplyStauts)
                {
                    if (kp.Value.First() == 0x00)
                    {
                        playVoice(VoiceNames.OperationSuccess);
                        waitDltFingerResult = true;
                        autoResetEvent.Set();
                    }
                }
            }
        }


        private void proEmpty(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Unlike deletion, the event is always set after the loop, and each entry that is not
            // a zero status plays the failure prompt. The caller therefore returns promptly, with
            // true only if a zero status was seen.
            foreach (var kp in rs)
            {
                if (kp.Key == SySignCode.ReplyStauts && kp.Value.First() == 0x00)
                {
                    playVoice(VoiceNames.OperationSuccess);
                    waitDltFingerResult = true;
                }
                else
                {
                    playVoice(VoiceNames.failedOperationFailed);
                }
            }
            autoResetEvent.Set();
        }

        /// <summary>
        /// 需要被采集的图像
        /// </summary>
        private List<byte> fingerImg { set; get; }

        /// <summary>
        /// 需要被采集的字符
        /// </summary>
        private List<byte> fingerChar { set; get; }
        #endregion


        #endregion

        #region 公开方法

        /// <summary>
        /// 注册（上传）指纹。
        /// 需要把红色信号线接12v电源
        /// </summary>
        /// <param name="fingerIndex">指纹库索引</param>
        /// <param name="count">注册次数，3次</param>
        /// <param name="ctl_params">响应参数</param>
        /// <returns>单次返回一个指纹模板。3次返回一个指纹模板</returns>
        public async Task<List<byte>> registerFingerprint(ushort fingerIndex, byte count = 3, ushort ctl_params = 0x12)
        {
            // The index is kept for proAutoLog's final load step, and a new fingerChar is created
            // before the command so that replies fill this call's list.
            currentRegisterFingerprintIndex = fingerIndex;
            fingerChar = new List<byte>();
            sendAutoLogin(fingerIndex, count, ctl_params);
            return await waitUpLoadFingerData();
        }

        private async Task<List<byte>> waitUpLoadFingerData()
        {
            // With no await inside, WaitOne blocks the calling thread for up to 15 s and the
            // returned Task is already complete. The live list is returned, and it may be empty or
            // partial if the wait timed out or another handler released it.
            autoResetEvent.WaitOne(deviceResponseTime);
            return fingerChar;
        }

        /// <summary>
        /// 自动搜索指纹库中的人员信息
        /// </summary>
        /// <returns></returns>
        public async Task<int> autoSearchUser()
        {
            // Reset first so that a timeout or a failed search yields -1.
            autoSearchUserFingerIndex = -1;
            cts = new CancellationTokenSource();
            // 发送自动搜索指令
            sendComparison(grades, idNum, param1);
            // sendComparison hands control back once Task.Run is queued, so the wait below may
            // start before the search command has gone out.
            return await waitUpLoadAutoSearchUserFingerIndex();
        }

        private async Task<int> waitUpLoadAutoSearchUserFingerIndex()
        {
            autoResetEvent.WaitOne(deviceResponseTime);
            return autoSearchUserFingerIndex;
        }

        /// <summary>
        /// 上传指纹台账信息
        /// </summary>
        /// <param name="fingerIndex">指纹库索引</param>
        public async Task<List<byte>> upLoadFingerData(ushort fingerIndex)
        {
            // Only loadChar is sent here; fingerChar fills only through UpChar replies handled in
            // proUpChar, and the call returns whatever arrived within 15 s.
            fingerChar = new List<byte>();
            sendLoadChar(fingerIndex, 0x02);
            return await waitUpLoadFingerData();
        }

        /// <summary>
        /// 删除指纹。
        /// </summary>
        /// <param name="fingerIndex">指纹库位置</param>
        /// <param name="count">删除个数</param>
        /// <returns></returns>
        public async Task<bool> dltUserFingerByUserId(ushort fingerIndex, ushort count = 1)
        {
            // The command goes out before waitDltFinger clears the result flag. The result is true
            // only if a zero-status DelChar reply arrives, and false on timeout or any other
            // status.
            sendDeletChar(fingerIndex, count);
            return await waitDltFinger();
        }

        /// <summary>
        /// 阻塞等待删除用户指纹结果
        /// </summary>
        /// <returns></returns>
        private async Task<bool> waitDltFinger()
        {
            waitDltFingerResult = false;
            autoResetEvent.WaitOne(deviceResponseTime);
            return waitDltFingerResult;
        }

        /// <summary>
        /// 清空所有模板
        /// </summary>
        /// <returns></returns>
        public async Task<bool> clearFingerData()
        {
            // Waits the same way as deletion, but proEmpty always sets the event, so a non-zero
            // status returns false without the 15 s wait.
            syChipSerial.empty();
            return await waitClearFingerData();
        }

        private async Task<bool> waitClearFingerData()
        {
            waitDltFingerResult = false;
            autoResetEvent.WaitOne(deviceResponseTime);
            return waitDltFingerResult;
         
        }

        
        /// <summary>
        /// 播放录入指纹语音
        /// </summary>
        /// <param name="count"></param>
        private void playRegistrationVoice(int count)
        {
            // Counts 1 to 3 choose the numbered press prompts; any other count asks for the finger
            // again.
            if (count == 1)
            {
                playVoice(VoiceNames.FingerFirst);
            }
            else if (count == 2)
            {
                playVoice(VoiceNames.FingerSecond);
            }
            else if (count == 3)
            {
                playVoice(VoiceNames.FingerThird);
            }
            else
            {
                playVoice(VoiceNames.FingerAgain);
            }
        }

        /// <summary>
        /// 关闭仪器
        /// </summary>
        public void close()
        {
            // Disposing and nulling the factory makes isOpen return false, and init can build a
            // new factory and serial object afterwards.
            syChipSerialState = false;
            syChipSerial = null;
            if (instanceSyFactory != null)
            {
                instanceSyFactory.Dispose();
                instanceSyFactory = null;
            }
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 播放提示音频
        /// </summary>
        /// <param name="voiceName"></param>
        protected void playVoice(string voiceName)
        {
            // The voice constant's text plus .wav forms the file name, so OperationSuccess plays
            // 操作成功.wav.
            DalsaVo.SoundPlayer.playFile(voiceName + ".wav", true);
        }

        /// <summary>
        /// 打印日志
        /// </summary>
        /// <param name="curntComd"></param>
        /// <param name="rs"></param>
        private void logPrint(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            foreach (var it in rs)
            {
                // Each entry prints its key and payload as two-digit lowercase hex joined by
                // spaces, so the bytes 0x00 0x1F print as 00 1f.
                Console.WriteLine($"业务处理 发送指令:{curntComd} 响应指令：{it.Key}  响应内容：{string.Join(" ", it.Value.ConvertAll(t => t.ToString("x2")))}");
            }
        }


        #endregion
    }
}
