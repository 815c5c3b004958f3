/*
 * Holds the app's shared state in one static class: endpoint URLs built from a base address,
 * session fields, module data lists and selection indices that pages read and write between
 * screens. It also holds Material dialog style settings and a few helpers. Every member is a
 * static field, so all pages share the same instances for the life of the process. The helpers
 * pick a random colour name or hex code, build a date-and-time tag string, and convert a loose
 * dictionary into a typed model by running it through Json.NET.
 */
using Newtonsoft.Json;
using Plugin.Connectivity;
using FFImageLoading;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Essentials;
using Xamarin.Forms;
using XF.Material.Forms;
using XF.Material.Forms.UI.Dialogs;
using XF.Material.Forms.UI.Dialogs.Configurations;

namespace ZalmeDex
{
    /// <summary>
    /// All static field initializers below run together the first time any member of AppData is
    /// touched, in the order they are written. Reading only baseUrl still builds every list and
    /// every dialog configuration.
    /// </summary>
    public static class AppData
    {
        #region Global Declaration
        /// <summary>
        /// The ZALMEDEX_API_URL environment variable takes priority, and the built-in address is
        /// used only when that variable is not set. The value carries no trailing slash, because
        /// each endpoint below starts with "/".
        /// </summary>
        internal static string baseUrl = System.Environment.GetEnvironmentVariable("ZALMEDEX_API_URL") ?? "https://api.safetyportal.example/api";
        /// <summary>
        /// Each endpoint is concatenated once, during type initialization, so assigning a new
        /// baseUrl later does not change these strings. This field must stay below baseUrl in the
        /// file. If it moved above, it would be initialized while baseUrl is still null and would
        /// hold only the relative path.
        /// </summary>
        internal static string getContractorDetails = baseUrl + "/contarctorInjury/getContractorDetailsFacilityWise";
        internal static string getContractorApprovedclientFacilityList = baseUrl + "/contarctorInjury/getApprovedclientFacilityList";
        /// <summary>
        /// The two file endpoints share the "/file" prefix and differ only in their last segment,
        /// "download" versus "downloadServer".
        /// </summary>
        internal static string getfile = baseUrl + "/file/download";
        internal static string getfilefromserver = baseUrl + "/file/downloadServer";
        #endregion

        #region Variable Declaration

        /// <summary>
        /// Starts as an empty string rather than null, so string operations on it work before it is
        /// first assigned.
        /// </summary>
        public static string UniqueDatetime = "";
        public static int Selectedindex = 0;
        public static bool IsMyServiceRunning = false;

        /// <summary>
        /// Stays null until a login path assigns it. Code that reads credentials before then must
        /// allow for null.
        /// </summary>
        public static Credentials credentials;
        public static bool isValidUser = false;
        public static string ReplicationStatus;
        public static string Username;
        /// <summary>
        /// This and the other bool flags in this region start false and keep their value until some
        /// page resets them. A flag set on one screen is still set when the next screen reads it.
        /// </summary>
        public static bool isResponseStatusZero = false;
        public static string Password;
        public static string Facilityname;
        public static string Facilityid;
        public static string User_Facilityid;
        public static string User_id;
        public static string AppVersion;
        public static string Companyid;
        public static bool isInternetNotAvailable = false;
        public static bool showAttachment = false;
        public static int SelectedindexOfApprovedContracors = 0;

        /// <summary>
        /// Parallel user name and ID lists. Because they are static, anything added to them stays
        /// across page visits unless a caller clears them first.
        /// </summary>
        public static List<string> usernamelist = new List<string>();
        public static List<string> UserID = new List<string>();
        public static List<string> ListUserID = new List<string>();
        public static List<string> Username_list = new List<string>();
        public static List<string> ListUsernames = new List<string>();

        /// <summary>
        /// Cached records for each module, one list per record type. Every page that reads a list
        /// sees the same instance, so clearing or replacing it affects all of them.
        /// </summary>
        public static List<OperatorRoundModel> OperatorRoundList = new List<OperatorRoundModel>();
        public static List<OperatorRoundExecutionModel> OperatorRoundExecutionList = new List<OperatorRoundExecutionModel>();
        public static List<MechanicalIntegrityTaskExecutionModel> MITaskExecutionList = new List<MechanicalIntegrityTaskExecutionModel>();
        public static List<MechanicalIntegrityTaskModel> MITaskList = new List<MechanicalIntegrityTaskModel>();
        public static List<MechanicalIntegrityTaskExecutionModel> MITaskExecutionListselected = new List<MechanicalIntegrityTaskExecutionModel>();
        public static List<Steps> myentries = new List<Steps>();
        public static List<ActionItemTrackingModel> ActionItems = new List<ActionItemTrackingModel>();
        public static List<UserModel> RegisterUser = new List<UserModel>();
        public static List<string> ListUserNames = new List<string>();
        public static List<HotWorkModel> HotWorkPermit = new List<HotWorkModel>();
        public static List<Pump> Process_SafetyInformation_Pump = new List<Pump>();
        public static List<Instruments> Process_SafetyInformation_Instrument = new List<Instruments>();
        public static List<Tanks> Process_SafetyInformation_Tank = new List<Tanks>();
        public static List<Vessels> Process_SafetyInformation_Vessel = new List<Vessels>();
        public static List<Valves> Process_SafetyInformation_Valves = new List<Valves>();
        public static List<Fan> Process_SafetyInformation_Fan = new List<Fan>();
        public static List<Detector> Process_SafetyInformation_Detector = new List<Detector>();
        public static List<AirHandler> Process_SafetyInformation_AirHandler = new List<AirHandler>();
        public static List<HeatExchanger> Process_SafetyInformation_HeatExchanger = new List<HeatExchanger>();
        public static List<Compressor> Process_SafetyInformation_Compressor = new List<Compressor>();
        public static List<Evaporator> Process_SafetyInformation_Evaporator = new List<Evaporator>();
        public static List<SpecialtyItem> Process_SafetyInformation_Specialty = new List<SpecialtyItem>();
        public static List<Evaporator_Condenser> Process_SafetyInformation_EvaporatorCondenser = new List<Evaporator_Condenser>();
        public static List<RegisteredContractorData> registeredcontractordatamodel = new List<RegisteredContractorData>();
        public static List<GenericProcItem> genericprocedure = new List<GenericProcItem>();
        public static List<PandID> pandIDdata = new List<PandID>();
        /// <summary>
        /// Starts at 1, not 0, unlike the other int fields here, which start at 0 or the default.
        /// </summary>
        public static int pAndId = 1;
        public static List<Facility> facilitydata = new List<Facility>();
        public static List<UnitList> processdata = new List<UnitList>();
        public static List<ItemTag> Itemtaglist = new List<ItemTag>();
        public static List<JalteLorAPICode.Models.CauseAndEffect> Process_SafetyInformation_CauseEffectsInstruments = new List<JalteLorAPICode.Models.CauseAndEffect>();
        public static List<ReliefSystemItem> Process_SafetyInformation_ReliefSystem = new List<ReliefSystemItem>();

        public static List<MechanicalIntegrityTaskGroup> MITASK_ContractUserGroup = new List<MechanicalIntegrityTaskGroup>();
        public static List<OperatorRoundsGroup> OR_ContractUserGroup = new List<OperatorRoundsGroup>();
        public static List<ApprovedContractorEmployeeGroup> Approved_ContractorGroup = new List<ApprovedContractorEmployeeGroup>();

        public static string sgurl = "";
        public static string cbbucket = "";

        public static bool ShowVersionError = false;
        /// <summary>
        /// A Guid field with no initializer holds Guid.Empty until it is assigned.
        /// </summary>
        public static Guid selectedId;


        public static string selectedItemTag;

        public static bool isvalidationComplete = false;

        public static string selectedTaskid;
        public static bool submitactionitem = false;
        public static bool Buttontapped = false;
        public static bool MICompletebuttontapped = false;
        public static bool ORCompletebuttontapped = false;

        public static string selectedOPId;
        public static string selectedORlocation;
        public static string _taskId;
        /// <summary>
        /// Absolute path on Android shared external storage. It only makes sense on Android and is
        /// not used by the helpers shown here.
        /// </summary>
        public static string jalteLor_Android_Folder = "/storage/emulated/0/JalteLor_2_0";

        #endregion

        #region Secondary Media Log Global List Data

        /// <summary>
        /// One list per log type. Each type has its own image-path list and its own FileAttachments
        /// list below, so attachments for different log types are kept apart.
        /// </summary>
        public static List<SecondaryMediaLogsModel> SecMediaLogsList = new List<SecondaryMediaLogsModel>();
        public static List<RefrigerationOilLogsModel> RefOilLogsList = new List<RefrigerationOilLogsModel>();
        public static List<LubricationOilModel> LubOilLogsList = new List<LubricationOilModel>();
        public static List<RefrigerantModel> RefrigerantLogsList = new List<RefrigerantModel>();
        public static List<RefrigerantSampleModel> RefSampleLogsList = new List<RefrigerantSampleModel>();
        public static List<ContractorInjuryOrIllnessModel> ContractorInjuryOrIllnessList = new List<ContractorInjuryOrIllnessModel>();
        public static List<ReportContractorInjuryOrIllnessModel> ContractorInjuryOrIllnessListReport = new List<ReportContractorInjuryOrIllnessModel>();

        /// <summary>
        /// Images are stored as plain strings, while other files use FileAttachments objects. The
        /// same split is repeated for each log type that follows.
        /// </summary>
        public static List<string> SecondaryMediaLogImagesAttachments = new List<string>();
        public static List<FileAttachments> SecondaryMediaLogFilesAttachments = new List<FileAttachments>();

        public static List<string> LubricationLogImagesAttachments = new List<string>();
        public static List<FileAttachments> LubricationLogFilesAttachments = new List<FileAttachments>();

        public static List<string> RefrigerationOilLogImagesAttachments = new List<string>();
        public static List<FileAttachments> RefrigerationOilLogFilesAttachments = new List<FileAttachments>();

        public static List<string> RefrigerantLogImagesAttachments = new List<string>();
        public static List<FileAttachments> RefrigerantLogFilesAttachments = new List<FileAttachments>();

        public static List<string> RefrigerantSampleLogImagesAttachments = new List<string>();
        public static List<FileAttachments> RefrigerantSampleLogFilesAttachments = new List<FileAttachments>();

        /// <summary>
        /// Fixed list of 13 equipment type names, returned in the order written. Code that maps a
        /// selected index to a type depends on this order, so inserting an entry shifts the meaning
        /// of every later index.
        /// </summary>
        public static List<string> EquipmentList = new List<string> { "Compressor", "Pump", "Condenser", "HeatExchanger", "Evaporator", "Vessel", "AirHandler", "Valve", "Detector", "Instruments", "Tank", "Fan", "Speciality" };
        
        public static List<DDListModel> CategoriesList = new List<DDListModel>();
        public static List<DDListModel> SelectedCategoriesList = new List<DDListModel>();
        /// <summary>
        /// Only two actions exist, so index 0 is "Add" and index 1 is "Remove".
        /// </summary>
        public static List<string> ActionList = new List<string> { "Add", "Remove" };
        public static List<string> ContractorsList = new List<string>();
        public static List<string> EmployeesList = new List<string>();

        public static List<ZalmeDex.Models.ContractorsEvaluationdataModel.ListMultipleChoiseQues> listMultipleChoiseQues = new List<ZalmeDex.Models.ContractorsEvaluationdataModel.ListMultipleChoiseQues>();

        public static bool isNotOnApprovedListChecked = false;

        public static List<NotOnApprovedList> NotOnApprovedLists = new List<NotOnApprovedList>();

        /// <summary>
        /// The empty brace initializers create empty lists, the same as a bare constructor call.
        /// </summary>
        public static List<ContractorDashboardModel> SupportListForContractorModel = new List<ContractorDashboardModel> { };
        public static List<ContractorEmployeeModel> SupportListForEmployeesModel = new List<ContractorEmployeeModel> { };

        /// <summary>
        /// String keys for groups currently expanded in the approved-contractor, MI and
        /// operator-round lists. Since the lists are static, the expanded state survives leaving
        /// and returning to a page.
        /// </summary>
        public static List<string> ExpandedApprovedContractor = new List<string> { };
        public static List<string> ExpandedApprovedContractor1 = new List<string> { };
        public static List<string> ExpandedMIContractUser = new List<string> { };
        public static List<string> ExpandedORContractUser = new List<string> { };

        /// <summary>
        /// The year and category index lists are paired with the indicesfor lists below. One set
        /// holds all indices and the other holds the selected subset, and the int fields hold a
        /// single chosen evaluation index, which starts at 0.
        /// </summary>
        public static List<int> selectedIndicesforYears = new List<int> { };
        public static List<int> selectedIndicesforCategories = new List<int> { };
        public static int selectedIndicesforContractorEvaluation = 0;

        public static List<int> indicesforYears = new List<int> { };
        public static int indexforSelectedContractorEvaluation;
        public static List<int> indicesforCategories = new List<int> { };
        
        public static int indexContractorEvaluation = 0;

        /// <summary>
        /// Separate lists of contractor evaluations in different states: being edited, submitted,
        /// and saved-and-submitted. Each list is its own instance, so adding to one leaves the
        /// others unchanged.
        /// </summary>
        public static List<ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorEvaluationsModel> EditcontractorEvaluationsList = new List<ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorEvaluationsModel> { };
        public static List<ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorEvaluationsModel> SubmittedcontractorEvaluationsList = new List<ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorEvaluationsModel> { };
        public static List<ZalmeDex.Models.ContractorEvaluationsViewModel> EditViewcontractorEvaluationsList = new List<ZalmeDex.Models.ContractorEvaluationsViewModel> { };


        public static List<ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorEvaluationsModel>SaveSubmitcontractorEvaluationsList = new List<ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorEvaluationsModel> { };


        public static List<int> indicesforEmployees = new List<int> { };
        public static List<int> selectedIndicesforEmployees = new List<int> { };


        /// <summary>
        /// Questionnaire entries kept for the contractor evaluation screens and shared across them.
        /// </summary>
        public static List<ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorQueeModel> QuestionnaireList = new List<ZalmeDex.Models.ContractorsEvaluationdataModel.ContractorQueeModel> { };
        #endregion Secondary Media Log Global List Data

        #region Configuration Settings
        /// <summary>
        /// Material resource lookups such as Material.Color.Primary run during type initialization.
        /// The Material theme resources therefore need to be loaded before AppData is first
        /// accessed. AddLuminosity(-0.1) darkens the primary colour slightly for this dialog's
        /// background.
        /// </summary>
        public static MaterialConfirmationDialogConfiguration confirmationDialogConfiguration1 = new MaterialConfirmationDialogConfiguration
        {
            BackgroundColor = Material.GetResource<Color>("Material.Color.Primary").AddLuminosity(-0.1),
            TitleTextColor = Material.GetResource<Color>("Material.Color.OnPrimary"),
            TextColor = Material.GetResource<Color>("Material.Color.OnPrimary").MultiplyAlpha(0.8),
            CornerRadius = 8,
            ButtonAllCaps = false,
            ControlSelectedColor = Color.White,
            ControlUnselectedColor = Color.White.MultiplyAlpha(0.66),
            TintColor = Color.White,
            ScrimColor = Color.FromHex("#232F34").MultiplyAlpha(0.32),
        };

        /// <summary>
        /// Standard alert style on the primary colour. The message text is the OnPrimary colour at
        /// 80% alpha, so it is slightly dimmer than the title.
        /// </summary>
        public static MaterialAlertDialogConfiguration alertDialogConfiguration = new MaterialAlertDialogConfiguration
        {
            BackgroundColor = Material.GetResource<Color>("Material.Color.Primary"),
            TitleTextColor = Material.GetResource<Color>("Material.Color.OnPrimary"),
            MessageTextColor = Material.GetResource<Color>("Material.Color.OnPrimary").MultiplyAlpha(0.8),
            TintColor = Material.GetResource<Color>("Material.Color.OnPrimary"),
            CornerRadius = 8,
            ScrimColor = Color.FromHex("#232F34").MultiplyAlpha(0.32),
            ButtonAllCaps = true,
        };
        /// <summary>
        /// Matches alertDialogConfiguration in every setting except the background, which uses the
        /// Secondary colour instead of Primary. This lets warnings stand out from ordinary alerts.
        /// </summary>
        public static MaterialAlertDialogConfiguration WarnalertDialogConfiguration = new MaterialAlertDialogConfiguration
        {
            BackgroundColor = Material.GetResource<Color>("Material.Color.Secondary"),
            TitleTextColor = Material.GetResource<Color>("Material.Color.OnPrimary"),
            MessageTextColor = Material.GetResource<Color>("Material.Color.OnPrimary").MultiplyAlpha(0.8),
            TintColor = Material.GetResource<Color>("Material.Color.OnPrimary"),
            CornerRadius = 8,
            ScrimColor = Color.FromHex("#232F34").MultiplyAlpha(0.32),
            ButtonAllCaps = true,
        };


        /// <summary>
        /// Loading dialog style, sharing the corner radius and scrim colour with the other dialogs.
        /// It sets no title colour.
        /// </summary>
        public static MaterialLoadingDialogConfiguration loadingDialogConfiguration = new MaterialLoadingDialogConfiguration
        {
            BackgroundColor = Material.GetResource<Color>("Material.Color.Primary"),
            MessageTextColor = Material.GetResource<Color>("Material.Color.OnPrimary").MultiplyAlpha(0.8),
            TintColor = Material.GetResource<Color>("Material.Color.OnPrimary"),
            CornerRadius = 8,
            ScrimColor = Color.FromHex("#232F34").MultiplyAlpha(0.32),
        };

        /// <summary>
        /// Snackbar style with uppercase buttons and a white tint on the primary background.
        /// </summary>
        public static MaterialSnackbarConfiguration snackbarConfiguration = new MaterialSnackbarConfiguration
        {
            BackgroundColor = Material.GetResource<Color>("Material.Color.Primary"),
            ButtonAllCaps = true,
            TintColor = Color.White,
            MessageTextColor = Material.GetResource<Color>("Material.Color.OnPrimary").MultiplyAlpha(0.8)
        };

        /// <summary>
        /// Uses the MaterialSimpleDialogConfiguration type, even though its name suggests a
        /// confirmation dialog. The darker primary background matches
        /// confirmationDialogConfiguration1.
        /// </summary>
        public static MaterialSimpleDialogConfiguration confirmationDialogConfiguration = new MaterialSimpleDialogConfiguration
        {
            BackgroundColor = Material.GetResource<Color>("Material.Color.Primary").AddLuminosity(-0.1),
            TitleTextColor = Material.GetResource<Color>("Material.Color.OnPrimary"),
            TextColor = Color.White,
            CornerRadius = 8,
            TintColor = Color.White,
            ScrimColor = Color.FromHex("#232F34").MultiplyAlpha(0.32),
        };

        /// <summary>
        /// Sets InputType to Numeric, so dialogs that use this configuration ask for numbers
        /// through a numeric text field.
        /// </summary>
        public static MaterialInputDialogConfiguration InputDialogConfiguration = new MaterialInputDialogConfiguration
        {
            BackgroundColor = Material.GetResource<Color>("Material.Color.Primary").AddLuminosity(-0.1),
            TitleTextColor = Color.FromHex("#66c2ff"),
            InputTextColor = Color.Turquoise,
            MessageTextColor = Color.White,
            InputPlaceholderColor = Color.FromHex("#40E0D0"),
            CornerRadius = 8,
            ButtonAllCaps = true,
            TintColor = Color.White,
            ScrimColor = Color.FromHex("#232F34").MultiplyAlpha(0.32),
            InputType = XF.Material.Forms.UI.MaterialTextFieldInputType.Numeric,
        };
        #endregion

        #region Common Methods
        /// <summary>
        /// Returns one colour name from a fixed set of 37, such as "Violet" or "Tan", chosen at
        /// random. The result is a name, not a hex code like GetRandomColor returns.
        /// </summary>
        public static string GetRandomLightColor()
        {
            // A new Random is created on every call, so the result does not depend on earlier
            // calls.
            Random random = new Random();

            string colorCode = string.Empty;

            // Random.Next excludes its upper bound, so this yields 1 to 37 inclusive. Each value
            // matches exactly one case, and a roll of 16, for example, returns "Red".
            switch (random.Next(1, 38))
            {
                case 1:
                    colorCode = "Violet";
                    break;
                case 2:
                    colorCode = "Green";
                    break;
                case 3:
                    colorCode = "Magenta";
                    break;
                case 4:
                    colorCode = "PaleGreen";
                    break;
                case 5:
                    colorCode = "Orange";
                    break;
                case 6:
                    colorCode = "MediumSpringGreen";
                    break;
                case 7:
                    colorCode = "LightSkyBlue";
                    break;
                case 8:
                    colorCode = "LightSteelBlue";
                    break;
                case 9:
                    colorCode = "LightYellow";
                    break;
                case 10:
                    colorCode = "MediumTurquoise";
                    break;
                case 11:
                    colorCode = "LightCyan";
                    break;
                case 12:
                    colorCode = "LightGoldenrodYellow";
                    break;
                case 13:
                    colorCode = "MediumVioletRed";
                    break;
                case 14:
                    colorCode = "Tan";
                    break;
                case 15:
                    colorCode = "Thistle";
                    break;
                case 16:
                    colorCode = "Red";
                    break;
                case 17:
                    colorCode = "MidnightBlue";
                    break;
                case 18:
                    colorCode = "PeachPuff";
                    break;
                case 19:
                    colorCode = "SkyBlue";
                    break;
                case 20:
                    colorCode = "DarkOrange";
                    break;
                case 21:
                    colorCode = "Plum";
                    break;
                case 22:
                    colorCode = "PowderBlue";
                    break;
                case 23:
                    colorCode = "RosyBrown";
                    break;
                case 24:
                    colorCode = "LightSalmon";
                    break;
                case 25:
                    colorCode = "LightGreen";
                    break;
                case 26:
                    colorCode = "SteelBlue";
                    break;
                case 27:
                    colorCode = "Aqua";
                    break;
                case 28:
                    colorCode = "Aquamarine";
                    break;
                case 29:
                    colorCode = "Bisque";
                    break;
                case 30:
                    colorCode = "Coral";
                    break;
                case 31:
                    colorCode = "BurlyWood";
                    break;
                case 32:
                    colorCode = "CadetBlue";
                    break;
                case 33:
                    colorCode = "DarkTurquoise";
                    break;
                case 34:
                    colorCode = "LightSeaGreen";
                    break;
                case 35:
                    colorCode = "Indigo";
                    break;
                case 36:
                    colorCode = "Khaki";
                    break;
                case 37:
                    colorCode = "LightBlue";
                    break;
                // With the bounds above, no roll reaches this branch. It would only run if the
                // Next range were widened past 37.
                default:
                    colorCode = "Blue";
                    break;
            }
            return colorCode;
        }

        /// <summary>
        /// Builds a tag made of a date number, a time number and a random suffix, joined as
        /// "date~time_random". Any exception during construction is swallowed, and the empty string
        /// is returned in that case.
        /// </summary>
        public static string GetDateTime()
        {
            var DateTimeLocal = "";
            try
            {

                Random rnd = new Random();
                // The suffix is between 1 and 99 inclusive. Two calls in the same minute can
                // therefore produce the same tag.
                int number = rnd.Next(1, 100);

                // The date is packed as year times 10000, plus (month + 1) times 100, plus the
                // day. The month is offset by one before scaling, so month 3 day 7 adds 400 + 7 =
                // 407 to the scaled year, and month 12 adds 1300.
                int year = DateTime.Now.Year * 10000;
                int month = (DateTime.Now.Month + 1) * 100;
                int day = DateTime.Now.Day;
                int joinedDate = year + month + day;

                // Only hours and minutes are packed, with seconds left out. Hour 9 minute 5 gives
                // 90000 + 500 = 90500, and the value carries no leading zero.
                int timeHMS = DateTime.Now.Hour * 10000 + DateTime.Now.Minute * 100;


                // With the example above and a roll of 42, the tag ends in "~90500_42".
                DateTimeLocal = joinedDate.ToString() + "~" + timeHMS + "_" + number;
            }
            catch (Exception ex)
            {
            }

            // Returns "" only if the try block threw. Otherwise it returns the assembled tag.
            return DateTimeLocal;
        }

        /// <summary>
        /// Returns one of six hex colour strings at random, as opposed to the named colours from
        /// GetRandomLightColor.
        /// </summary>
        public static string GetRandomColor()
        {
            Random random = new Random();

            string colorCode = string.Empty;

            // Next(1, 7) yields 1 to 6, which matches the six hex cases exactly.
            switch (random.Next(1, 7))
            {
                case 1:
                    colorCode = "#B96CBD";
                    break;
                case 2:
                    colorCode = "#49A24D";
                    break;
                case 3:
                    colorCode = "#FDA838";
                    break;
                case 4:
                    colorCode = "#F75355";
                    break;
                case 5:
                    colorCode = "#00C6AE";
                    break;
                case 6:
                    colorCode = "#455399";
                    break;
                // This branch is not reached with the current range. If it were, it would return
                // the name "Blue" rather than a hex code.
                default:
                    colorCode = "Blue";
                    break;
            }
            return colorCode;
        }

        /// <summary>
        /// Turns a loose key-value dictionary, such as one parsed from a document or response, into
        /// a typed T by serializing it to JSON and deserializing the result. Keys are matched to
        /// T's members by Json.NET's usual rules. Keys with no matching member are ignored, and
        /// members with no key keep their defaults.
        /// </summary>
        public static T deserialize<T>(Dictionary<string, object> data)
        {
            // The Indented formatting only affects whitespace in the intermediate string, not the
            // result. Errors in conversion, such as a value that cannot become the member's type,
            // are raised by Json.NET and passed on to the caller. A null dictionary serializes to
            // "null" and comes back as default(T).
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        #endregion
    }
}
