/*
 * Backs an edit window for one access controller's door channel assignments. It loads the device
 * by sid, builds three choice lists from the device's tailgate type and option flags, and lets the
 * user map doors to main, IC and finger channels. Main and IC door choices write straight to the
 * loaded device, while the twenty finger slot choices stay in fields until save. Every change to
 * the tailgate type, an option flag or a JLM lock goes through refreshList, which rebuilds the
 * lists, resets choices no longer offered and raises change notifications. Saving runs checkFinger
 * first, then further checks, then update.
 */
using TorriMex.Common;
using TorriMex.Module.Message;
using TorriMex.ServiceOperation;
using TorriMex.ServiceOperation.Device;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TorriMex.Module.Controller.ViewModels
{
    public class NewAccessDeviceSettingViewModel : ChildWindowViewModelBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public NewAccessDeviceSettingViewModel(FourGAccessDevice device)
            : base(WindowNames.NewDeviceSetting)
        {
            // All three collections must exist before refreshList runs, since it clears and
            // refills them. DoorList is created here and the other two just below, both ahead of
            // that call.
            DoorList = new ObservableCollection<Door>();
            // Loads the device by the argument's sid. The argument is used for nothing else, and
            // every edit in this window goes to the object this call returns.
            CurrentDevice = doDevice.getAccessDeviceBySid(device.sid);
            // The option flags are seeded from the device only here. After that, the option
            // setters change only these window fields, never the device, and refreshList reads the
            // fields.
            if (CurrentDevice.SmartIC)
                _bsmartIC = true;
            if (CurrentDevice.CashLocker)
                _bcashLocker = true;
            if (CurrentDevice.SmartLocker)
                _bsmartLocker = true;
            if (CurrentDevice.tailgateType == TailgateSystem.untail)
                _BTypeDisabelSmartIC = true;
            SmartDoorList = new ObservableCollection<Door>();
            SmartFingerDoorList = new ObservableCollection<Door>();
            // Builds the choice lists for the loaded tailgate type before refresh copies the saved
            // finger assignments into the slot fields. Because refresh runs second, those loaded
            // values are not pruned by refreshDisable until the next rebuild.
            refreshList(CurrentDevice.tailgateType);
            refresh();
        }

        /// <summary>
        /// Spreads each of the five stored finger doors into one of its four IO slot fields, chosen
        /// by the door's ioType. Example: fingerDoor3 with doorType commonDoor2 and ioType fifth
        /// sets _FingerDoor3_5 to commonDoor2 and leaves door 3's other slots untouched. A door of
        /// type none, or with an ioType outside third to sixth, sets no field. Backing fields are
        /// written directly, so no change notification is raised here.
        /// </summary>
        private void refresh()
        {
            // Each finger door must be a FourGDoor. Otherwise the as-cast gives null and the
            // doorType read throws.
            var door1 = CurrentDevice.fingerDoor1 as FourGDoor;
            if (door1.doorType != DoorType.none)
            {
                if (door1.ioType == AccessIOType.third)
                    _FingerDoor1_3 = door1.doorType;
                if (door1.ioType == AccessIOType.fourth)
                    _FingerDoor1_4 = door1.doorType;
                if (door1.ioType == AccessIOType.fifth)
                    _FingerDoor1_5 = door1.doorType;
                if (door1.ioType == AccessIOType.sixth)
                    _FingerDoor1_6 = door1.doorType;
            }
            var door2 = CurrentDevice.fingerDoor2 as FourGDoor;
            if (door2.doorType != DoorType.none)
            {
                if (door2.ioType == AccessIOType.third)
                    _FingerDoor2_3 = door2.doorType;
                if (door2.ioType == AccessIOType.fourth)
                    _FingerDoor2_4 = door2.doorType;
                if (door2.ioType == AccessIOType.fifth)
                    _FingerDoor2_5 = door2.doorType;
                if (door2.ioType == AccessIOType.sixth)
                    _FingerDoor2_6 = door2.doorType;
            }
            var door3 = CurrentDevice.fingerDoor3 as FourGDoor;
            if (door3.doorType != DoorType.none)
            {
                if (door3.ioType == AccessIOType.third)
                    _FingerDoor3_3 = door3.doorType;
                if (door3.ioType == AccessIOType.fourth)
                    _FingerDoor3_4 = door3.doorType;
                if (door3.ioType == AccessIOType.fifth)
                    _FingerDoor3_5 = door3.doorType;
                if (door3.ioType == AccessIOType.sixth)
                    _FingerDoor3_6 = door3.doorType;
            }
            var door4 = CurrentDevice.fingerDoor4 as FourGDoor;
            if (door4.doorType != DoorType.none)
            {
                if (door4.ioType == AccessIOType.third)
                    _FingerDoor4_3 = door4.doorType;
                if (door4.ioType == AccessIOType.fourth)
                    _FingerDoor4_4 = door4.doorType;
                if (door4.ioType == AccessIOType.fifth)
                    _FingerDoor4_5 = door4.doorType;
                if (door4.ioType == AccessIOType.sixth)
                    _FingerDoor4_6 = door4.doorType;
            }
            var door5 = CurrentDevice.fingerDoor5 as FourGDoor;
            if (door5.doorType != DoorType.none)
            {
                if (door5.ioType == AccessIOType.third)
                    _FingerDoor5_3 = door5.doorType;
                if (door5.ioType == AccessIOType.fourth)
                    _FingerDoor5_4 = door5.doorType;
                if (door5.ioType == AccessIOType.fifth)
                    _FingerDoor5_5 = door5.doorType;
                if (door5.ioType == AccessIOType.sixth)
                    _FingerDoor5_6 = door5.doorType;
            }
        }
        /// <summary>
        /// Matches on doorType only, by a linear scan, and an empty list gives false. After
        /// refreshList every list begins with a none entry, so a slot holding none is always found
        /// and is never reset.
        /// </summary>
        private bool contain(IList<Door> list, DoorType type)
        {
            foreach (var door in list)
            {
                if (door.doorType == type)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Clears every finger slot whose chosen door type is no longer offered after a list
        /// rebuild. Slots of doors 1 to 4 are checked against DoorList. Slots of door 5 are checked
        /// against SmartFingerDoorList. Example: under typeFour a slot set to commonDoor7 survives,
        /// but after switching to typeTwo DoorList stops at commonDoor4 and that slot drops to
        /// none. Fields are written directly, and refreshList raises the notifications afterwards.
        /// </summary>
        private void refreshDisable()
        {
            if (!contain(DoorList, _FingerDoor1_3))
            {
                _FingerDoor1_3 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor1_4))
            {
                _FingerDoor1_4 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor1_5))
            {
                _FingerDoor1_5 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor1_6))
            {
                _FingerDoor1_6 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor2_3))
            {
                _FingerDoor2_3 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor2_4))
            {
                _FingerDoor2_4 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor2_5))
            {
                _FingerDoor2_5 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor2_6))
            {
                _FingerDoor2_6 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor3_3))
            {
                _FingerDoor3_3 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor3_4))
            {
                _FingerDoor3_4 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor3_5))
            {
                _FingerDoor3_5 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor3_6))
            {
                _FingerDoor3_6 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor4_3))
            {
                _FingerDoor4_3 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor4_4))
            {
                _FingerDoor4_4 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor4_5))
            {
                _FingerDoor4_5 = DoorType.none;
            }

            if (!contain(DoorList, _FingerDoor4_6))
            {
                _FingerDoor4_6 = DoorType.none;
            }

            // SmartFingerDoorList never holds a common door, so any common door chosen in a door 5
            // slot is cleared here.
            if (!contain(SmartFingerDoorList, _FingerDoor5_3))
            {
                _FingerDoor5_3 = DoorType.none;
            }

            if (!contain(SmartFingerDoorList, _FingerDoor5_4))
            {
                _FingerDoor5_4 = DoorType.none;
            }

            if (!contain(SmartFingerDoorList, _FingerDoor5_5))
            {
                _FingerDoor5_5 = DoorType.none;
            }

            if (!contain(SmartFingerDoorList, _FingerDoor5_6))
            {
                _FingerDoor5_6 = DoorType.none;
            }
        }
        /// <summary>
        /// Falls back to the generic setting window name only while no device is loaded. Otherwise
        /// the title is the device's name.
        /// </summary>
        public override string Title
        {
            get { return CurrentDevice == null ? WindowNames.DeviceSetting : CurrentDevice.deviceName; }
        }

        /// <summary>
        /// Typed view of CurrentDevice. The as-cast yields null when the loaded device is not a
        /// FourGAccessDevice, and refreshList, the JLM lock properties and doSave all dereference
        /// it.
        /// </summary>
        public FourGAccessDevice FourGAccessDevice
        {
            get { return CurrentDevice as FourGAccessDevice; }
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so doDevice is ready when the
        /// constructor loads the device.
        /// </summary>
        private DeviceManagement doDevice = new DeviceManagement();
        /// <summary>
        /// Set once in the constructor. Main door, IC door, JLM lock and tailgate edits write
        /// straight to this object. Finger slot edits reach it only when checkFinger runs during
        /// save, and doSave persists it with update.
        /// </summary>
        public AccessDevice CurrentDevice
        {
            get;
            private set;
        }

        /// <summary>
        /// 智能指纹机
        /// </summary>
        public ObservableCollection<Door> SmartFingerDoorList
        {
            // Rebuilt by refreshList to hold none plus cashlocker, smartLocker and smartIC when
            // their flags are on. It is the list refreshDisable checks finger door 5 against.
            get;
            private set;
        }
        /// <summary>
        /// 智能IC卡通道
        /// </summary>
        public ObservableCollection<Door> SmartDoorList
        {
            // Rebuilt by refreshList to hold none, plus smartIC when that flag is on. Together
            // with DoorList, it decides which stored doors survive a rebuild.
            get;
            private set;
        }

        /// <summary>
        /// 门通道列表
        /// </summary>
        public ObservableCollection<Door> DoorList
        {
            // Holds none, then the common doors for the tailgate type, then cashlocker,
            // smartLocker and JLM locks A to D when enabled. refreshDisable also checks finger
            // doors 1 to 4 against it.
            get;
            private set;
        }
        /// <summary>
        /// Seeded from the device in the constructor. The setter changes only this field, so
        /// toggling it reshapes the offered lists without touching the device's own flag.
        /// </summary>
        private bool _bcashLocker;
        /// <summary>
        /// 是否为加钞间
        /// </summary>
        public bool BCashlocker
        {
            get { return _bcashLocker; }
            set
            {
                _bcashLocker = value;
                this.RaisePropertyChanged("BCashlocker");
                // The rebuild comes after the field is stored because refreshList reads
                // _bcashLocker. Turning the flag off therefore clears every stored door and finger
                // slot that held cashlocker.
                refreshList(CurrentDevice.tailgateType);
            }
        }
        /// <summary>
        /// Works the same way as _bcashLocker, but for the smartLocker entry in DoorList and
        /// SmartFingerDoorList.
        /// </summary>
        private bool _bsmartLocker;
        /// <summary>
        /// 是否为智能柜
        /// </summary>
        public bool BSmartlocker
        {
            get { return _bsmartLocker; }
            set
            {
                _bsmartLocker = value;
                this.RaisePropertyChanged("BSmartlocker");
                refreshList(CurrentDevice.tailgateType);
            }
        }

        /// <summary>
        /// 二道verify
        /// </summary>
        public bool BTypeTwo
        {
            // One of four mutually exclusive options. The getter is true only while the device's
            // tailgate type is typeTwo, which offers four common doors.
            get { return CurrentDevice.tailgateType == TailgateSystem.typeTwo; }
            set
            {
                // Only a true value changes the type and rebuilds the lists. A false value just
                // raises the notification, so clearing an option never leaves the device without a
                // tailgate type.
                if (value)
                {
                    CurrentDevice.tailgateType = TailgateSystem.typeTwo;
                    refreshList(CurrentDevice.tailgateType);

                }
                this.RaisePropertyChanged("BTypeTwo");
            }
        }
        /// <summary>
        /// Decides whether smartIC appears in SmartDoorList and SmartFingerDoorList. Like the other
        /// option flags, it is seeded from the device and never written back by this class.
        /// </summary>
        private bool _bsmartIC;
        private bool _BTypeDisabelSmartIC;
        /// <summary>
        /// 是否为智能IC卡
        /// </summary>
        public bool BTypeSmartIC
        {
            get { return _bsmartIC; }
            set
            {
                _bsmartIC = value;
                this.RaisePropertyChanged("BTypeSmartIC");
                refreshList(CurrentDevice.tailgateType);

            }
        }
        /// <summary>
        /// 三道verify
        /// </summary>
        public bool BTypeThree
        {
            // Same pattern as BTypeTwo for typeThree, which offers six common doors.
            get { return CurrentDevice.tailgateType == TailgateSystem.typeThree; }
            set
            {
                if (value)
                {
                    CurrentDevice.tailgateType = TailgateSystem.typeThree;
                    refreshList(CurrentDevice.tailgateType);
                }
                this.RaisePropertyChanged("BTypeThree");
            }
        }
        /// <summary>
        /// 四道verify
        /// </summary>
        public bool BTypeFour
        {
            // typeFour offers eight common doors, the most of any tailgate type.
            get { return CurrentDevice.tailgateType == TailgateSystem.typeFour; }
            set
            {
                if (value)
                {
                    CurrentDevice.tailgateType = TailgateSystem.typeFour;
                    refreshList(CurrentDevice.tailgateType);
                }
                this.RaisePropertyChanged("BTypeFour");
            }
        }
        /// <summary>
        /// 无tailgate
        /// </summary>
        public bool BTypeDisable
        {
            // True only when the tailgate type is untail and the device's SmartIC is off. With
            // SmartIC on, it reports false even under untail.
            get { return CurrentDevice.tailgateType == TailgateSystem.untail && !CurrentDevice.SmartIC; }
            set
            {
                if (value)
                {
                    // untail adds no common doors, so DoorList then holds only none plus whichever
                    // option flags and JLM locks are on.
                    CurrentDevice.tailgateType = TailgateSystem.untail;
                    refreshList(CurrentDevice.tailgateType);
                }
                this.RaisePropertyChanged("BTypeDisable");
            }
        }

        /// <summary>
        /// Rebuilds all three choice lists for the given tailgate type and the current flags,
        /// resets stored doors that fall outside them, prunes finger slots and notifies every bound
        /// door property. Example: typeThree with only cashlocker on gives DoorList none,
        /// commonDoor1 to 6 and cashlocker (8 entries), SmartFingerDoorList none and cashlocker,
        /// and SmartDoorList just none.
        /// </summary>
        private void refreshList(TailgateSystem type)
        {
            // Clearing first and then putting none at the head of each list keeps none valid in
            // every case, and contain and refreshDisable rely on that to keep unset slots.
            DoorList.Clear();
            SmartDoorList.Clear();
            SmartFingerDoorList.Clear();
            DoorList.Add(new Door(DoorType.none, type));
            SmartDoorList.Add(new Door(DoorType.none, type));
            SmartFingerDoorList.Add(new Door(DoorType.none, type));

            // The tailgate type holds a single value, so at most one of these independent blocks
            // adds common doors.
            if (type == TailgateSystem.typeTwo)
            {
                DoorList.Add(new Door(DoorType.commonDoor1, type));
                DoorList.Add(new Door(DoorType.commonDoor2, type));
                DoorList.Add(new Door(DoorType.commonDoor3, type));
                DoorList.Add(new Door(DoorType.commonDoor4, type));
            }
            if (type == TailgateSystem.typeThree)
            {
                DoorList.Add(new Door(DoorType.commonDoor1, type));
                DoorList.Add(new Door(DoorType.commonDoor2, type));
                DoorList.Add(new Door(DoorType.commonDoor3, type));
                DoorList.Add(new Door(DoorType.commonDoor4, type));
                DoorList.Add(new Door(DoorType.commonDoor5, type));
                DoorList.Add(new Door(DoorType.commonDoor6, type));
            }

            if (type == TailgateSystem.typeFour)
            {
                DoorList.Add(new Door(DoorType.commonDoor1, type));
                DoorList.Add(new Door(DoorType.commonDoor2, type));
                DoorList.Add(new Door(DoorType.commonDoor3, type));
                DoorList.Add(new Door(DoorType.commonDoor4, type));
                DoorList.Add(new Door(DoorType.commonDoor5, type));
                DoorList.Add(new Door(DoorType.commonDoor6, type));
                DoorList.Add(new Door(DoorType.commonDoor7, type));
                DoorList.Add(new Door(DoorType.commonDoor8, type));
            }
            // The option flags come from this window's fields, while the JLM locks below are read
            // from the device itself.
            if (_bcashLocker)
            {
                DoorList.Add(new Door(DoorType.cashlocker, type));
                SmartFingerDoorList.Add(new Door(DoorType.cashlocker, type));
            }
            if (_bsmartLocker)
            {
                DoorList.Add(new Door(DoorType.smartLocker, type));
                SmartFingerDoorList.Add(new Door(DoorType.smartLocker, type));
            }
            if (_bsmartIC)
            {
                SmartDoorList.Add(new Door(DoorType.smartIC, type));
                SmartFingerDoorList.Add(new Door(DoorType.smartIC, type));
            }
            // JLM lock entries go into DoorList only, so they are never offered in SmartDoorList
            // or for finger door 5.
            if (CurrentDevice.JLMLockerA)
                DoorList.Add(new Door(DoorType.JLMLokcerA, type));
            if (CurrentDevice.JLMLockerB)
                DoorList.Add(new Door(DoorType.JLMLokcerB, type));
            if (CurrentDevice.JLMLockerC)
                DoorList.Add(new Door(DoorType.JLMLokcerC, type));
            if (CurrentDevice.JLMLockerD)
                DoorList.Add(new Door(DoorType.JLMLokcerD, type));
            // Any stored device door whose value is in neither DoorList nor SmartDoorList is reset
            // to none. Contains compares with Door's Equals, so whatever equality Door defines
            // decides a match, and SmartFingerDoorList is not consulted here.
            for (int i = 0; i < FourGAccessDevice.FourGDoorS.Count; i++)
            {
                if (!DoorList.Contains(FourGAccessDevice.FourGDoorS[i])
                    && !SmartDoorList.Contains(FourGAccessDevice.FourGDoorS[i]))
                    FourGAccessDevice.FourGDoorS[i].doorType = DoorType.none;
            }
            // Main and IC door values may have just been reset on the device, so their bindings
            // are told to read again.
            this.RaisePropertyChanged("Door1");
            this.RaisePropertyChanged("Door2");
            this.RaisePropertyChanged("Door3");
            this.RaisePropertyChanged("Door4");
            this.RaisePropertyChanged("Door5");

            this.RaisePropertyChanged("ICDoor1");
            this.RaisePropertyChanged("ICDoor2");
            this.RaisePropertyChanged("ICDoor3");
            this.RaisePropertyChanged("ICDoor4");
            this.RaisePropertyChanged("ICDoor5");

            // Pruning must follow the rebuild, since it checks against the new lists. It must also
            // come before the FingerDoor notifications so bindings read the pruned values.
            refreshDisable();

            this.RaisePropertyChanged("FingerDoor5_3");
            this.RaisePropertyChanged("FingerDoor4_3");
            this.RaisePropertyChanged("FingerDoor3_3");
            this.RaisePropertyChanged("FingerDoor2_3");
            this.RaisePropertyChanged("FingerDoor1_3");
            this.RaisePropertyChanged("FingerDoor5_4");
            this.RaisePropertyChanged("FingerDoor4_4");
            this.RaisePropertyChanged("FingerDoor3_4");
            this.RaisePropertyChanged("FingerDoor2_4");
            this.RaisePropertyChanged("FingerDoor1_4");

            this.RaisePropertyChanged("FingerDoor5_5");
            this.RaisePropertyChanged("FingerDoor4_5");
            this.RaisePropertyChanged("FingerDoor3_5");
            this.RaisePropertyChanged("FingerDoor2_5");
            this.RaisePropertyChanged("FingerDoor1_5");

            this.RaisePropertyChanged("FingerDoor5_6");
            this.RaisePropertyChanged("FingerDoor4_6");
            this.RaisePropertyChanged("FingerDoor3_6");
            this.RaisePropertyChanged("FingerDoor2_6");
            this.RaisePropertyChanged("FingerDoor1_6");
        }
        /// <summary>
        /// 是否有A锁
        /// </summary>
        public bool JLMLockerA
        {
            get { return FourGAccessDevice.JLMLockerA; }
            set
            {
                // The setter writes jlm1, while the getter and refreshList read JLMLockerA. The
                // write comes before the rebuild so the lock's DoorList entry is decided from the
                // new value, and B to D follow the same order with jlm2 to jlm4.
                FourGAccessDevice.jlm1 = value;
                refreshList(CurrentDevice.tailgateType);
                this.RaisePropertyChanged("JLMLockerA");
            }
        }
        /// <summary>
        /// 是否有B锁
        /// </summary>
        public bool JLMLockerB
        {
            get { return FourGAccessDevice.JLMLockerB; }
            set
            {
                FourGAccessDevice.jlm2 = value;
                refreshList(CurrentDevice.tailgateType);
                this.RaisePropertyChanged("JLMLockerB");
            }
        }
        /// <summary>
        /// 是否有C锁
        /// </summary>
        public bool JLMLockerC
        {
            get { return FourGAccessDevice.JLMLockerC; }
            set
            {
                FourGAccessDevice.jlm3 = value;
                refreshList(CurrentDevice.tailgateType);
                this.RaisePropertyChanged("JLMLockerC");
            }
        }
        /// <summary>
        /// 是否有D锁
        /// </summary>
        public bool JLMLockerD
        {
            get { return FourGAccessDevice.JLMLockerD; }
            set
            {
                FourGAccessDevice.jlm4 = value;
                refreshList(CurrentDevice.tailgateType);
                this.RaisePropertyChanged("JLMLockerD");
            }
        }

        /// <summary>
        /// 门1
        /// </summary>
        public DoorType Door1
        {
            // Reads and writes the device's door1 directly, so a choice is kept on the device at
            // once. At save, checkFinger sets its ioType to first when this is not none, and to
            // none otherwise.
            get { return CurrentDevice.door1.doorType; }
            set
            {
                CurrentDevice.door1.doorType = value;
                this.RaisePropertyChanged("Door1");
            }
        }

        /// <summary>
        /// 门2
        /// </summary>
        public DoorType Door2
        {
            get { return CurrentDevice.door2.doorType; }
            set
            {
                CurrentDevice.door2.doorType = value;
                this.RaisePropertyChanged("Door2");
            }
        }

        /// <summary>
        /// 门3
        /// </summary>
        public DoorType Door3
        {
            get { return CurrentDevice.door3.doorType; }
            set
            {
                CurrentDevice.door3.doorType = value;
                this.RaisePropertyChanged("Door3");
            }
        }

        /// <summary>
        /// /门4
        /// </summary>
        public DoorType Door4
        {
            get { return CurrentDevice.door4.doorType; }
            set
            {
                CurrentDevice.door4.doorType = value;
                this.RaisePropertyChanged("Door4");
            }
        }

        /// <summary>
        /// /门5
        /// </summary>
        public DoorType Door5
        {
            get { return CurrentDevice.door5.doorType; }
            set
            {
                CurrentDevice.door5.doorType = value;
                this.RaisePropertyChanged("Door5");
            }
        }
        /// <summary>
        /// The twenty FingerDoorN_M fields hold, for finger door N, the door chosen on IO slot M,
        /// where M runs from 3 to 6. They live only in this window: refresh fills them,
        /// refreshDisable prunes them and checkFinger writes them back.
        /// </summary>
        private DoorType _FingerDoor5_3;
        /// <summary>
        ///门5-第三IO
        /// </summary> 
        public DoorType FingerDoor5_3
        {
            get { return _FingerDoor5_3; }
            set
            {
                _FingerDoor5_3 = value;
                this.RaisePropertyChanged("FingerDoor5_3");
            }
        }

        private DoorType _FingerDoor4_3;
        /// <summary>
        ///门4-第3IO
        /// </summary> 
        public DoorType FingerDoor4_3
        {
            get { return _FingerDoor4_3; }
            set
            {
                _FingerDoor4_3 = value;
                this.RaisePropertyChanged("FingerDoor4_3");
            }
        }

        private DoorType _FingerDoor3_3;
        /// <summary>
        ///门3-第3IO
        /// </summary> 
        public DoorType FingerDoor3_3
        {
            get { return _FingerDoor3_3; }
            set
            {
                _FingerDoor3_3 = value;
                this.RaisePropertyChanged("FingerDoor3_3");
            }
        }

        private DoorType _FingerDoor2_3;
        /// <summary>
        ///门2-第3IO
        /// </summary> 
        public DoorType FingerDoor2_3
        {
            get { return _FingerDoor2_3; }
            set
            {
                _FingerDoor2_3 = value;
                this.RaisePropertyChanged("FingerDoor2_3");
            }
        }

        private DoorType _FingerDoor1_3;
        /// <summary>
        ///门1-第3IO
        /// </summary> 
        public DoorType FingerDoor1_3
        {
            get { return _FingerDoor1_3; }
            set
            {
                _FingerDoor1_3 = value;
                this.RaisePropertyChanged("FingerDoor1_3");
            }
        }

        private DoorType _FingerDoor5_4;
        /// <summary>
        ///门5-第4IO
        /// </summary> 
        public DoorType FingerDoor5_4
        {
            get { return _FingerDoor5_4; }
            set
            {
                _FingerDoor5_4 = value;
                this.RaisePropertyChanged("FingerDoor5_4");
            }
        }

        private DoorType _FingerDoor4_4;
        /// <summary>
        ///门4-第4IO
        /// </summary> 
        public DoorType FingerDoor4_4
        {
            get { return _FingerDoor4_4; }
            set
            {
                _FingerDoor4_4 = value;
                this.RaisePropertyChanged("FingerDoor4_4");
            }
        }

        private DoorType _FingerDoor3_4;
        /// <summary>
        ///门3-第4IO
        /// </summary> 
        public DoorType FingerDoor3_4
        {
            get { return _FingerDoor3_4; }
            set
            {
                _FingerDoor3_4 = value;
                this.RaisePropertyChanged("FingerDoor3_4");
            }
        }

        private DoorType _FingerDoor2_4;
        /// <summary>
        ///门2-第4IO
        /// </summary> 
        public DoorType FingerDoor2_4
        {
            get { return _FingerDoor2_4; }
            set
            {
                _FingerDoor2_4 = value;
                this.RaisePropertyChanged("FingerDoor2_4");
            }
        }

        private DoorType _FingerDoor1_4;
        /// <summary>
        ///门1-第4IO
        /// </summary> 
        public DoorType FingerDoor1_4
        {
            get { return _FingerDoor1_4; }
            set
            {
                _FingerDoor1_4 = value;
                this.RaisePropertyChanged("FingerDoor1_4");
            }
        }

        private DoorType _FingerDoor5_5;
        /// <summary>
        ///门5-第5IO
        /// </summary> 
        public DoorType FingerDoor5_5
        {
            get { return _FingerDoor5_5; }
            set
            {
                _FingerDoor5_5 = value;
                this.RaisePropertyChanged("FingerDoor5_5");
            }
        }

        private DoorType _FingerDoor4_5;
        /// <summary>
        ///门4-第5IO
        /// </summary> 
        public DoorType FingerDoor4_5
        {
            get { return _FingerDoor4_5; }
            set
            {
                _FingerDoor4_5 = value;
                this.RaisePropertyChanged("FingerDoor4_5");
            }
        }

        private DoorType _FingerDoor3_5;
        /// <summary>
        ///门3-第5IO
        /// </summary> 
        public DoorType FingerDoor3_5
        {
            get { return _FingerDoor3_5; }
            set
            {
                _FingerDoor3_5 = value;
                this.RaisePropertyChanged("FingerDoor3_5");
            }
        }

        private DoorType _FingerDoor2_5;
        /// <summary>
        ///门2-第5IO
        /// </summary> 
        public DoorType FingerDoor2_5
        {
            get { return _FingerDoor2_5; }
            set
            {
                _FingerDoor2_5 = value;
                this.RaisePropertyChanged("FingerDoor2_5");
            }
        }

        private DoorType _FingerDoor1_5;
        /// <summary>
        ///门1-第5IO
        /// </summary> 
        public DoorType FingerDoor1_5
        {
            get { return _FingerDoor1_5; }
            set
            {
                _FingerDoor1_5 = value;
                this.RaisePropertyChanged("FingerDoor1_5");
            }
        }

        private DoorType _FingerDoor5_6;
        /// <summary>
        ///门5-第6IO
        /// </summary> 
        public DoorType FingerDoor5_6
        {
            get { return _FingerDoor5_6; }
            set
            {
                _FingerDoor5_6 = value;
                this.RaisePropertyChanged("FingerDoor5_6");
            }
        }

        private DoorType _FingerDoor4_6;
        /// <summary>
        ///门4-第6IO
        /// </summary> 
        public DoorType FingerDoor4_6
        {
            get { return _FingerDoor4_6; }
            set
            {
                _FingerDoor4_6 = value;
                this.RaisePropertyChanged("FingerDoor4_6");
            }
        }

        private DoorType _FingerDoor3_6;
        /// <summary>
        ///门3-第6IO
        /// </summary> 
        public DoorType FingerDoor3_6
        {
            get { return _FingerDoor3_6; }
            set
            {
                _FingerDoor3_6 = value;
                this.RaisePropertyChanged("FingerDoor3_6");
            }
        }

        private DoorType _FingerDoor2_6;
        /// <summary>
        ///门2-第6IO
        /// </summary> 
        public DoorType FingerDoor2_6
        {
            get { return _FingerDoor2_6; }
            set
            {
                _FingerDoor2_6 = value;
                this.RaisePropertyChanged("FingerDoor2_6");
            }
        }

        private DoorType _FingerDoor1_6;
        /// <summary>
        ///门1-第6IO
        /// </summary> 
        public DoorType FingerDoor1_6
        {
            get { return _FingerDoor1_6; }
            set
            {
                _FingerDoor1_6 = value;
                this.RaisePropertyChanged("FingerDoor1_6");
            }
        }

        /// <summary>
        /// 门5智能IC卡
        /// </summary>
        public DoorType ICDoor5
        {
            // IC door choices go straight to the device. At save, checkFinger gives each non-none
            // IC door ioType second, and doSave rejects a cashlocker IC door whose same-numbered
            // finger door is set.
            get { return CurrentDevice.icDoor5.doorType; }
            set
            {
                CurrentDevice.icDoor5.doorType = value;
                this.RaisePropertyChanged("ICDoor5");
            }
        }

        /// <summary>
        /// 门4智能IC卡
        /// </summary>
        public DoorType ICDoor4
        {
            get { return CurrentDevice.icDoor4.doorType; }
            set
            {
                CurrentDevice.icDoor4.doorType = value;
                this.RaisePropertyChanged("ICDoor4");
            }
        }

        /// <summary>
        /// 门3智能IC卡
        /// </summary>
        public DoorType ICDoor3
        {
            get { return CurrentDevice.icDoor3.doorType; }
            set
            {
                CurrentDevice.icDoor3.doorType = value;
                this.RaisePropertyChanged("ICDoor3");
            }
        }

        /// <summary>
        /// 门2智能IC卡
        /// </summary>
        public DoorType ICDoor2
        {
            get { return CurrentDevice.icDoor2.doorType; }
            set
            {
                CurrentDevice.icDoor2.doorType = value;
                this.RaisePropertyChanged("ICDoor2");
            }
        }

        /// <summary>
        /// 门1智能IC卡
        /// </summary>
        public DoorType ICDoor1
        {
            get { return CurrentDevice.icDoor1.doorType; }
            set
            {
                CurrentDevice.icDoor1.doorType = value;
                this.RaisePropertyChanged("ICDoor1");
            }
        }


        private Microsoft.Practices.Prism.Commands.DelegateCommand<string> _selectChangeCommand;
        /// <summary>
        /// 有模式发生改变
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand<string> SelectChangeCommand
        {
            get
            {
                // Created on first read and cached, so every binding to this property gets the
                // same command instance.
                if (_selectChangeCommand == null)
                {
                    _selectChangeCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<string>(doChange);
                }
                return _selectChangeCommand;
            }
        }

        private void doChange(string parms)
        {
            if (!string.IsNullOrWhiteSpace(parms))
            {
            }
        }

        private Microsoft.Practices.Prism.Commands.DelegateCommand _saveCommand;
        /// <summary>
        /// 保存设备
        /// </summary>
        public Microsoft.Practices.Prism.Commands.DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(doSave);
                }
                return _saveCommand;
            }
        }

        /// <summary>
        /// Writes the slot fields into the device's five finger doors and sets the IO type of every
        /// main and IC door. It returns false when a finger door has more than one slot in use.
        /// Zero set slots clears that finger door's doorType, and one copies that slot's doorType
        /// and ioType. Example: only FingerDoor2_4 = commonDoor3 gives fingerDoor2 commonDoor3 on
        /// fourth. FingerDoor2_3 and FingerDoor2_5 both set give a count of 2 and a message.
        /// </summary>
        private bool checkFinger()
        {
            // These FourGDoor objects only pair a chosen door type with its slot's IO type. They
            // are never attached to the device, and the list is cleared and reused for each finger
            // door.
            var doorList = new List<FourGDoor>();
            if (FingerDoor1_3 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor1_3), AccessIOType.third));
            }
            if (FingerDoor1_4 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor1_4), AccessIOType.fourth));
            }
            if (FingerDoor1_5 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor1_5), AccessIOType.fifth));
            }
            if (FingerDoor1_6 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor1_6), AccessIOType.sixth));
            }
            // With no slot set, only doorType is cleared, and the finger door's previous ioType
            // stays as it was.
            if (doorList.Count == 0)
            {
                CurrentDevice.fingerDoor1.doorType = DoorType.none;
            }
            else if (doorList.Count == 1)
            {
                CurrentDevice.fingerDoor1.doorType = doorList[0].doorType;
                (CurrentDevice.fingerDoor1 as FourGDoor).ioType = doorList[0].ioType;
            }
            else
            {
                // When this returns false, finger doors handled earlier have already been written
                // to the device, and nothing is rolled back.
                UserMessageBox.Info("一个通道不能设置给多个读卡器！", "系统信息");
                return false;
            }
            doorList.Clear();
            if (FingerDoor2_3 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor2_3), AccessIOType.third));
            }
            if (FingerDoor2_4 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor2_4), AccessIOType.fourth));
            }
            if (FingerDoor2_5 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor2_5), AccessIOType.fifth));
            }
            if (FingerDoor2_6 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor2_6), AccessIOType.sixth));
            }
            if (doorList.Count == 0)
            {
                CurrentDevice.fingerDoor2.doorType = DoorType.none;
            }
            else if (doorList.Count == 1)
            {
                CurrentDevice.fingerDoor2.doorType = doorList[0].doorType;
                (CurrentDevice.fingerDoor2 as FourGDoor).ioType = doorList[0].ioType;
            }
            else
            {
                UserMessageBox.Info("一个通道不能设置给多个读卡器！", "系统信息");
                return false;
            }
            doorList.Clear();
            if (FingerDoor3_3 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor3_3), AccessIOType.third));
            }
            if (FingerDoor3_4 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor3_4), AccessIOType.fourth));
            }
            if (FingerDoor3_5 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor3_5), AccessIOType.fifth));
            }
            if (FingerDoor3_6 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor3_6), AccessIOType.sixth));
            }
            if (doorList.Count == 0)
            {
                CurrentDevice.fingerDoor3.doorType = DoorType.none;
            }
            else if (doorList.Count == 1)
            {
                CurrentDevice.fingerDoor3.doorType = doorList[0].doorType;
                (CurrentDevice.fingerDoor3 as FourGDoor).ioType = doorList[0].ioType;
            }
            else
            {
                UserMessageBox.Info("一个通道不能设置给多个读卡器！", "系统信息");
                return false;
            }
            doorList.Clear();
            if (FingerDoor4_3 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor4_3), AccessIOType.third));
            }
            if (FingerDoor4_4 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor4_4), AccessIOType.fourth));
            }
            if (FingerDoor4_5 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor4_5), AccessIOType.fifth));
            }
            if (FingerDoor4_6 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor4_6), AccessIOType.sixth));
            }

            if (doorList.Count == 0)
            {
                CurrentDevice.fingerDoor4.doorType = DoorType.none;
            }
            else if (doorList.Count == 1)
            {
                CurrentDevice.fingerDoor4.doorType = doorList[0].doorType;
                (CurrentDevice.fingerDoor4 as FourGDoor).ioType = doorList[0].ioType;
            }
            else
            {
                UserMessageBox.Info("一个通道不能设置给多个读卡器！", "系统信息");
                return false;
            }
            doorList.Clear();
            if (FingerDoor5_3 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor5_3), AccessIOType.third));
            }
            if (FingerDoor5_4 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor5_4), AccessIOType.fourth));
            }
            if (FingerDoor5_5 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor5_5), AccessIOType.fifth));
            }
            if (FingerDoor5_6 != DoorType.none)
            {
                doorList.Add(new FourGDoor(new Door(FingerDoor5_6), AccessIOType.sixth));
            }

            if (doorList.Count == 0)
            {
                CurrentDevice.fingerDoor5.doorType = DoorType.none;
            }
            else if (doorList.Count == 1)
            {
                CurrentDevice.fingerDoor5.doorType = doorList[0].doorType;
                (CurrentDevice.fingerDoor5 as FourGDoor).ioType = doorList[0].ioType;
            }
            else
            {
                UserMessageBox.Info("一个通道不能设置给多个读卡器！", "系统信息");
                return false;
            }
            doorList.Clear();
            // Main doors take IO first and IC doors IO second whenever they are set, so only
            // finger doors carry a chosen IO slot.
            if (CurrentDevice.door1.doorType != DoorType.none)
            {
                (CurrentDevice.door1 as FourGDoor).ioType = AccessIOType.first;
            }
            else (CurrentDevice.door1 as FourGDoor).ioType = AccessIOType.none;

            if (CurrentDevice.door2.doorType != DoorType.none)
            {
                (CurrentDevice.door2 as FourGDoor).ioType = AccessIOType.first;
            }
            else (CurrentDevice.door2 as FourGDoor).ioType = AccessIOType.none;

            if (CurrentDevice.door3.doorType != DoorType.none)
            {
                (CurrentDevice.door3 as FourGDoor).ioType = AccessIOType.first;
            }
            else (CurrentDevice.door3 as FourGDoor).ioType = AccessIOType.none;

            if (CurrentDevice.door4.doorType != DoorType.none)
            {
                (CurrentDevice.door4 as FourGDoor).ioType = AccessIOType.first;
            }
            else (CurrentDevice.door4 as FourGDoor).ioType = AccessIOType.none;

            if (CurrentDevice.door5.doorType != DoorType.none)
            {
                (CurrentDevice.door5 as FourGDoor).ioType = AccessIOType.first;
            }
            else (CurrentDevice.door5 as FourGDoor).ioType = AccessIOType.none;

            if (CurrentDevice.icDoor1.doorType != DoorType.none)
            {
                (CurrentDevice.icDoor1 as FourGDoor).ioType = AccessIOType.second;
            }
            else (CurrentDevice.icDoor1 as FourGDoor).ioType = AccessIOType.none;

            if (CurrentDevice.icDoor2.doorType != DoorType.none)
            {
                (CurrentDevice.icDoor2 as FourGDoor).ioType = AccessIOType.second;
            }
            else (CurrentDevice.icDoor2 as FourGDoor).ioType = AccessIOType.none;

            if (CurrentDevice.icDoor3.doorType != DoorType.none)
            {
                (CurrentDevice.icDoor3 as FourGDoor).ioType = AccessIOType.second;
            }
            else (CurrentDevice.icDoor3 as FourGDoor).ioType = AccessIOType.none;

            if (CurrentDevice.icDoor4.doorType != DoorType.none)
            {
                (CurrentDevice.icDoor4 as FourGDoor).ioType = AccessIOType.second;
            }
            else (CurrentDevice.icDoor4 as FourGDoor).ioType = AccessIOType.none;

            if (CurrentDevice.icDoor5.doorType != DoorType.none)
            {
                (CurrentDevice.icDoor5 as FourGDoor).ioType = AccessIOType.second;
            }
            else (CurrentDevice.icDoor5 as FourGDoor).ioType = AccessIOType.none;
            return true;
        }
        /// <summary>
        /// Runs the checks in order and stops at the first failure with one message: finger slots,
        /// cashlocker pairing, duplicate door types, the controller's busy state, then update. The
        /// window closes only when update succeeds. Since checkFinger has already written into
        /// CurrentDevice, a later failure leaves those changes on the object while the window stays
        /// open.
        /// </summary>
        private void doSave()
        {
            if (!checkFinger())
                return;
            // An IC door set to cashlocker requires the finger door with the same number to be
            // none. checkFinger must run first so fingerDoorN reflects the slot fields, and only
            // the first offending pair is reported.
            if (CurrentDevice.icDoor1.doorType == DoorType.cashlocker && CurrentDevice.fingerDoor1.doorType != DoorType.none)
            {
                UserMessageBox.Info(string.Format("IC卡设置了{0}，对应的指纹机通道不能设置！", DicManagement.Instance.getName("加钞间门1")), "系统信息");
                return;
            }
            else if (CurrentDevice.icDoor2.doorType == DoorType.cashlocker && CurrentDevice.fingerDoor2.doorType != DoorType.none)
            {
                UserMessageBox.Info(string.Format("IC卡设置了{0}，对应的指纹机通道不能设置！", DicManagement.Instance.getName("加钞间门1")), "系统信息");
                return;
            }
            else if (CurrentDevice.icDoor3.doorType == DoorType.cashlocker && CurrentDevice.fingerDoor3.doorType != DoorType.none)
            {
                UserMessageBox.Info(string.Format("IC卡设置了{0}，对应的指纹机通道不能设置！", DicManagement.Instance.getName("加钞间门1")), "系统信息");
                return;
            }
            else if (CurrentDevice.icDoor4.doorType == DoorType.cashlocker && CurrentDevice.fingerDoor4.doorType != DoorType.none)
            {
                UserMessageBox.Info(string.Format("IC卡设置了{0}，对应的指纹机通道不能设置！", DicManagement.Instance.getName("加钞间门1")), "系统信息");
                return;
            }
            else if (CurrentDevice.icDoor5.doorType == DoorType.cashlocker && CurrentDevice.fingerDoor5.doorType != DoorType.none)
            {
                UserMessageBox.Info(string.Format("IC卡设置了{0}，对应的指纹机通道不能设置！", DicManagement.Instance.getName("加钞间门1")), "系统信息");
                return;
            }
            // Counts every non-none door in FourGDoorS and collects the distinct types. A set
            // smaller than the count means some type appears twice. Example: two entries both
            // holding commonDoor1 give a count of 2 but one distinct type, so the save is refused.
            HashSet<DoorType> fingerList = new HashSet<DoorType>();
            int count = 0;
            foreach (var item in FourGAccessDevice.FourGDoorS)
            {
                if (item.doorType != DoorType.none)
                {
                    count++;
                    fingerList.Add(item.doorType);
                }
            }
            if (fingerList.Count != count)//不允许2个读卡器同时设置到同一个通道
            {
                UserMessageBox.Info("一个门号只能设置给一个通道", "系统信息");
                return;
            }
            //进行存储
            if (!CurrentDevice.CanSendAccessRequest())
            {
                // This check comes before update, so nothing is sent while the controller reports
                // it cannot take a request, and the user is told to try again.
                UserMessageBox.Error("该控制器正在处理请求,请稍后再试", "错误");
                return;
            }
            // update is the only step that persists the device, and Close below runs only after it
            // reports success.
            if (!CurrentDevice.update())
            {
                UserMessageBox.Error("保存出错", "错误");
                return;
            }
            this.Close();
        }

        private Microsoft.Practices.Prism.Commands.DelegateCommand<string> _resetFingerCommand;

        public Microsoft.Practices.Prism.Commands.DelegateCommand<string> ResetFingerCommand
        {
            get
            {
                if (_resetFingerCommand == null)
                {
                    _resetFingerCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<string>(doReset);
                }
                return _resetFingerCommand;
            }
        }
        /// <summary>
        /// Opens the DownloadFingerViewModel dialog for a number from 1 to 5 passed as the command
        /// parameter string. Null or blank input opens nothing.
        /// </summary>
        private void doReset(string miStr)
        {
            if (!string.IsNullOrWhiteSpace(miStr))
            {
                // byte.TryParse leaves mi at 0 on failure. Text that is not a number, or is out of
                // byte range such as "300", therefore fails the range check below, as do "0" and
                // "6". Example: "3" opens the dialog with mi 3.
                byte mi = 0;
                byte.TryParse(miStr, out mi);
                if (mi > 0 && mi < 6)
                {
                    // Unity matches these overrides by constructor parameter name, so "device" and
                    // "mi" must match the dialog view model's constructor for the device and
                    // number to be injected.
                    doShowDialog<DownloadFingerViewModel>(
                     new Unity.Resolution.ParameterOverride("device", CurrentDevice)
                    , new Unity.Resolution.ParameterOverride("mi", mi)
                    );

                }
            }
        }
    }
}
