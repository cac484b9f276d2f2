using System;
using Alleza.Remote;
using Alleza.Remote.Konica;
using System.ComponentModel;
using Alleza.util;

namespace Alleza.CCM
{
    /// <summary>
    /// Holds the options for one automatic run and the device objects it drives. Each enum puts
    /// Undefined at 0xff, so default(enum) is the first member, not Undefined. That is why every
    /// option field below starts explicitly at Undefined.
    /// </summary>
    public class RemoteTarget
    {
        public enum CalibrationTypes
        {
            CCM,
            PostLut,
            Undefined = 0xff
        }
        public enum ScanOptions
        {
            Full,
            Single,
            RGBW_BL,
            Undefined = 0xff
        }
        public enum BatchOperations
        {
            Calibration,
            Match,
            Single,
            Undefined = 0xff
        }
        public enum Tasks
        {
            CONNECTION,
            SCAN,
            CALIBRATION,
            VERIFICATION,
            MATCH,
            NOTIFIICATION,
            LOADING,
            PWMDUTY,
            Undefined = 0xff
        }

        public enum VerifyOptions
        {
            CSC,
            GammaWithInputTPG,
            GammaWithExtTPG,
            PostLutWithInputTPG,
            PostLutWithPreLut,
            PostLutWithExtTPG,
            EBUGammutWithExtTPG,
            Undefined = 0xff
        }

        public enum MatchingOptions
        {
            CA,
            CA310,
            TRUEYE,
            Undefined = 0xff
        }
        public enum NotifySources
        {
            WhiteBalance,
            Matching,
            Undefined = 0xff
        }

        public enum TestPatternGenerator
        {
            ABT,
            POSTLUT,
            PRELUT,
            ExternalBB,
            External,
            Undefined = 0xff
        }

        /// <summary>
        /// Actions of batch process during measurement.
        /// </summary>
        public enum actions
        {
            Start,
            Stop,
            Pause,
            Resume,
            Continue
        }

        /// <summary>
        /// 일괄(혹은 자동)처리 옵션
        /// </summary>
        BatchOperations batch = BatchOperations.Undefined;

        /// <summary>
        /// 수행할 작업 옵션.
        /// </summary>
        Tasks task = Tasks.Undefined;


        /// <summary>
        /// 사용할 Monitor
        /// </summary>
        Monitor displaySystem = new Monitor();

        /// <summary>
        /// 사용할 분광복사계
        /// </summary>
        CS2000 cs2000 = new CS2000();

        /// <summary>
        /// TRUEYE object created.
        /// </summary>
        TRUEYE Trueye = new TRUEYE();

        /// <summary>
        /// 사용할 분광복사계
        /// </summary>
        CA210 ca210 = new CA210();

        /// <summary>
        /// CA310
        /// </summary>
        CA310 ca310 = new CA310();

        /// <summary>
        /// Black Box for PG(Pattern Generator)
        /// </summary>
        BlackBox blackbox = new BlackBox();

        /// <summary>
        /// 분광 복사계 scan option
        /// </summary>
        ScanOptions scans = ScanOptions.Undefined;

        /// <summary>
        /// Pattern을 생성하는 Generator
        /// </summary>
        TestPatternGenerator selectedTPG = TestPatternGenerator.Undefined;

        /// <summary>
        /// 측정 횟수
        /// </summary>
        uint sizeOfMeasurement = 1;

        /// <summary>
        /// TPG의 Step수
        /// </summary>
        ushort numberOfStep = 30;

        /// <summary>
        /// Enables red scan
        /// </summary>
        bool enableRedScan = true;

        /// <summary>
        /// Enables gree scan
        /// </summary>
        bool enableGreenScan = true;

        /// <summary>
        /// Enables blue scan
        /// </summary>
        bool enableBlueScan = true;

        /// <summary>
        /// Enables white scan
        /// </summary>
        bool enableWhiteScan = true;
        /// <summary>
        /// Measurement period in milliseconds, per the Period property's description.
        /// </summary>
        int period = 1000;

        /// <summary>
        /// 측정 작업 일시 정지 옵션
        /// </summary>
        actions action;

        /// <summary>
        /// Target display system을 Calibration 하는 옵션
        /// </summary>
        CalibrationTypes calTypes = CalibrationTypes.Undefined;

        /// <summary>
        /// Matching target
        /// </summary>
        MatchingOptions matchingTargets = MatchingOptions.Undefined;

        /// <summary>
        /// Verify method which Verify targets.
        /// </summary>
        VerifyOptions verifyOptions = VerifyOptions.Undefined;

        /// <summary>
        /// Recipients of notification 
        /// E-Mail, Instant Messenger ID
        /// </summary>
        string recipients = "recipient@mail.example";

        bool isEmail = true;
        bool isGrowl = false;

        NotifySources selectedSourceOfNotificaion = NotifySources.Undefined;

        /// <summary>
        /// Count of dongle instruments which is wedged to this system.
        /// </summary>
        public int CountOfInstruments = 0;

        /// <summary>
        /// Set when the object is constructed, not when a run starts. Reset it before timing a
        /// later run with the same instance.
        /// </summary>
        public DateTime dtStart;
        public TimeSpan elapsed;

        /// <summary>
        /// Constructor of class RemoteTarget
        /// </summary>
        public RemoteTarget()
        {
            // Set once here. Nothing in this class updates elapsed from it.
            dtStart = System.DateTime.Now;
        }

        #region PROPERTY

        #region _____________ NODE - 01. BATCH


        [Description("일괄(혹은 자동) 처리할 작업을 선택하거나 현재 상태를 표시한다. Task의 조합으로 이루워진다.")]
        [Category("00.Batch(or Auto) Processing Options")]
        [Browsable(true)]
        public RemoteTarget.BatchOperations Batch
        {
            get
            {
                return batch;
            }
            set
            {
                batch = value;
            }
        }
        #endregion

        #region _____________ NODE - 02. TASK

        /// <summary>
        /// 원하는 작업을 선택합니다.
        /// </summary>
        [Description("Execute 버튼 클릭시 실행할 Task를 지정하거나 현재 Task를 표시합니다.")]
        [Category("01.Task to execute")]
        [Browsable(true)]
        public Tasks Task
        {
            get
            {
                return task;
            }
            set
            {
                task = value;
            }
        }
        #endregion

        #region _____________ NODE - 03. TARGET

        /// <summary>
        /// 연결할 수 있는 Monitor의 목록
        /// </summary>
        [Category("02.Target")]
        [TypeConverter(typeof(MonitorConverter))]
        [Browsable(true)]
        [Description("연결 상태를 표시합니다.")]
        public Monitor Mon
        {
            get
            {
                return displaySystem;
            }
            set
            {
                displaySystem = value;
            }
        }

        /// <summary>
        /// 연결할 수 있는 분광 복사계 목록
        /// </summary>
        [Category("02.Target")]
        [TypeConverter(typeof(CS2000Converter))]
        [Browsable(true)]
        [Description("연결 상태를 표시합니다.")]
        public CS2000 cs
        {
            get
            {
                return cs2000;
            }
            set
            {
                cs2000 = value;
            }
        }

        /// <summary>
        /// 연결할 수 있는 TRUEYE
        /// </summary>
        [Category("02.Target")]
        [TypeConverter(typeof(TRUEYEConverter))]
        [Browsable(true)]
        [Description("연결 상태를 표시합니다.")]
        public TRUEYE te
        {
            get
            {
                return Trueye;
            }
            set
            {
                Trueye = value;
            }
        }

        /// <summary>
        /// 연결할 수 있는 분광 복사계 목록
        /// </summary>
        [Category("02.Target")]
        [TypeConverter(typeof(CA210Converter))]
        [Browsable(true)]
        [Description("연결 상태를 표시합니다.")]
        public CA210 ca
        {
            get
            {
                return ca210;
            }
            set
            {
                ca210 = value;
            }
        }

        [Category("02.Target")]
        [TypeConverter(typeof(CA310Converter))]
        [Browsable(true)]
        [Description("연결 상태를 표시합니다.")]
        public CA310 Ca310
        {
            get
            {
                return ca310;
            }
            set
            {
                ca310 = value;
            }
        }
        /// <summary>
        /// 연결할 수 있는 Black Box트 목록
        /// </summary>
        [Category("02.Target")]
        [TypeConverter(typeof(BlackBoxConverter))]
        [Browsable(true)]
        [Description("연결 상태를 표시합니다.")]
        public BlackBox bb
        {
            get
            {
                return blackbox;
            }
            set
            {
                blackbox = value;
            }
        }
        #endregion

        #region _____________ NODE - 04. SCAN


        [Browsable(true)]
        [Description("TRUE debugging용임. Dyanmic measurement view")]
        [Category("03.SCAN Options")]
        public ScanOptions Scans
        {
            get
            {
                return scans;
            }
            set
            {
                scans = value;
            }
        }
        /// <summary>
        /// 선택된 Target에서 색신호을 만들 TPG.
        /// </summary>
        [Description("현재 사용중이 TPG를 표시합니다.")]
        [Category("03.SCAN Options")]
        [Browsable(true)]
        public TestPatternGenerator TPGSource
        {
            get
            {
                return selectedTPG;
            }
            set
            {
                selectedTPG = value;
            }
        }

        /// <summary>
        /// 측정 횟수
        /// </summary>
        [Category("03.SCAN Options")]
        [Description("측정 횟수를 표시하거나 설정할 수 있습니다.")]
        public uint CountOfMeasurement
        {
            get
            {
                return sizeOfMeasurement;
            }
            set
            {
                sizeOfMeasurement = value;
            }
        }

        /// <summary>
        /// TPG의 Step수
        /// </summary>
        [Category("03.SCAN Options")]
        [Description("TPG의 Step count를 표시하거나 설정합니다. 구간의 개수이므로 전체 sample 개수는 count+2임. 최대 30까지 설정할 수 있음.")]
        public ushort NumberOfStep
        {
            get
            {
                return numberOfStep;
            }
            set
            {
                // Rounds the request down to a power of two minus two. The sample count is the
                // step count plus 2, so this makes the sample count a power of two. The floor of
                // log2(value + 1) picks the largest such power not above value + 1, but at least 2. Examples: 30
                // gives log2(31) = 4.95, then 16, so 14 steps. 31 gives log2(32) = 5, then 32, so
                // 30 steps. 62 gives log2(63) = 5.98, then 32, so 30 steps.
                double temp1 = Math.Log(value + 1, 2);
                temp1 = Math.Max((int)temp1, 1);
                value = (ushort)Math.Pow(2, temp1);
                // The stored step count can differ from the value assigned. Read it back rather
                // than assuming the assignment kept it.
                numberOfStep = (ushort)(value - 2);
            }
        }

        /// <summary>
        /// Color RED Scan여부
        /// </summary>
        [Category("03.SCAN Options")]
        [Description("Color RED의 Scan여부를 표시하거나 설정합니다.")]
        public bool RScanEnabled
        {
            get
            {
                return enableRedScan;
            }
            set
            {
                enableRedScan = value;
            }
        }

        /// <summary>
        /// Color Green Scan여부
        /// </summary>
        [Category("03.SCAN Options")]
        [Description("Color Green의 Scan여부를 표시하거나 설정합니다.")]
        public bool GScanEnabled
        {
            get
            {
                return enableGreenScan;
            }
            set
            {
                enableGreenScan = value;
            }
        }

        /// <summary>
        /// Color Blue Scan여부
        /// </summary>
        [Category("03.SCAN Options")]
        [Description("Color Blue의 Scan여부를 표시하거나 설정합니다.")]
        public bool BScanEnabled
        {
            get
            {
                return enableBlueScan;
            }
            set
            {
                enableBlueScan = value;
            }
        }
        /// <summary>
        /// Color White Scan여부
        /// </summary>
        [Category("03.SCAN Options")]
        [Description("Color White의 Scan여부를 표시하거나 설정합니다.")]
        public bool WScanEnabled
        {
            get
            {
                return enableWhiteScan;
            }
            set
            {
                enableWhiteScan = value;
            }
        }

        /// <summary>
        /// Period of measurement
        /// </summary>
        [Category("03.SCAN Options")]
        [Description("Set or Get the period of measurement by ms.")]
        public int Period
        {
            get
            {
                return period;
            }
            set
            {
                period = value;
            }
        }

        /// <summary>
        /// 측정 작업의 현재 상태를 알려줌.
        /// </summary>
        [Description("측정을 일시 정지 시키거나 현재 상태릎 표시합니다.")]
        [Category("03.SCAN Options")]
        [Browsable(true)]
        public actions Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
            }
        }
        #endregion

        #region _____________ NODE - 05. CALIBRATION 

        /// <summary>
        /// Calibration Method
        /// </summary>
        [Category("04.Calibration Options")]
        [Description("Monitor의 Calibration type을 표시하거나 설정합니다. CCM은 패널의 Primary R/G/B/W의 측정하고 DisplaySystem에 저장합니다. PostLut는 패널의 선형 보정을 위해 Sample Point를 측정하고 DisplaySystem에 저정한다.")]
        [Browsable(true)]
        public CalibrationTypes CalTypes
        {
            get
            {
                return calTypes;
            }
            set
            {
                calTypes = value;
            }
        }

        [Description("Select Matching(Calibration) target.")]
        [Category("07.Kind of Matching")]
        [Browsable(true)]
        public MatchingOptions MatchingTargets
        {
            get
            {
                return matchingTargets;
            }
            set
            {
                matchingTargets = value;
            }
        }

        [Category("05.Verify Options")]
        [Browsable(true)]
        public VerifyOptions Verifications
        {
            get
            {
                return verifyOptions;
            }
            set
            {
                verifyOptions = value;
            }
        }
        #endregion

        #region _____________ NODE - 07. NOTIFICATION

        /// <summary>
        /// Recipients of notification
        /// Use comma for multiple recipients
        /// </summary>
        [Category("06.Notification Options")]
        public string Recipients
        {
            get
            {
                return recipients;
            }
            set
            {
                recipients = value;
            }
        }

        /// <summary>
        /// Notification via E-Mail
        /// </summary>
        [Category("06.Notification Options")]
        public bool IsEmail
        {
            get
            {
                return isEmail;
            }
            set
            {
                isEmail = value;
            }
        }

        /// <summary>
        /// Notification via Growl
        /// join growl network.
        /// </summary>
        [Category("06.Notification Options")]
        [Description("Use comma for multiple recipients")]
        public bool IsGrowl
        {
            get
            {
                return isGrowl;
            }
            set
            {
                isGrowl = value;
            }
        }

        [Category("06.Notification Options")]
        [Description("Report calibration result of trueye")]
        [Browsable(true)]
        public NotifySources SelectedSourceOfNotificaion
        {
            get
            {
                return selectedSourceOfNotificaion;
            }
            set
            {
                selectedSourceOfNotificaion = value;
            }
        }

        #endregion

        #endregion

        #region METHOD

        /// <summary>
        /// Sends one RGB level to whichever generator was last chosen. The three on-panel
        /// generators go through the monitor, and ExternalBB goes through the black box. External
        /// and Undefined are silently ignored, so nothing is displayed for them.
        /// </summary>
        public void TPG(UInt16 r, ushort g, ushort b)
        {
            switch (selectedTPG)
            {
                case TestPatternGenerator.ABT:
                case TestPatternGenerator.POSTLUT:
                case TestPatternGenerator.PRELUT:
                    Mon.TPG(selectedTPG, r, g, b);
                    break;
                case TestPatternGenerator.ExternalBB:
                    bb.TPG(selectedTPG, r, g, b);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Only the on-panel generators are switched on the monitor. ExternalBB, External and
        /// Undefined change no device. The choice is recorded in every case, and later TPG and
        /// GetTPGDepth calls rely on that.
        /// </summary>
        public void SelectTPG(TestPatternGenerator source)
        {
            switch (source)
            {
                case TestPatternGenerator.ABT:
                case TestPatternGenerator.POSTLUT:
                case TestPatternGenerator.PRELUT:
                    Mon.SelectTPG(source);
                    break;
                case TestPatternGenerator.ExternalBB:
                    break;
                default:
                    break;
            }
            // Record the source after switching the device, so TPG and GetTPGDepth route to the
            // generator that was just selected.
            selectedTPG = source;
        }

        /// <summary>
        /// 외부 Pattern generator일 때 Depth!
        /// Define how many bit is required for representing current TPG level according to panel output depth of 6/8/10 bit.
        /// </summary>
        /// <returns></returns>
        public Int32 GetTPGDepth()
        {
            // Stays 0 for External and Undefined. Callers see 0 when no device reports a depth.
            int retVal = 0;


            switch (selectedTPG)
            {
                case TestPatternGenerator.ABT:
                case TestPatternGenerator.POSTLUT:
                case TestPatternGenerator.PRELUT:
                    // The depth comes from the device that owns the selected generator, using the
                    // same routing as TPG.
                    retVal = Mon.GetTPGDepth( selectedTPG);
                    break;
                case TestPatternGenerator.ExternalBB:
                    retVal = bb.GetTPGDepth( selectedTPG);
                    break;
                default:
                    break;
            }

            return retVal;
        }

        #endregion
    }
}
