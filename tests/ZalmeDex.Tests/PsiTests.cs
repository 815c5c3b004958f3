/*
 * Checks each PSI equipment page by opening it on top of a Mechanical Integrity task and matching
 * what it renders with the seeded PSI documents. OpenTask copies a task's tag and ids from
 * AppData.MITaskExecutionList into the AppData selection fields and pushes the task page. Shows
 * logs in, opens that task, pushes the PSI page built from a document key and returns the screen
 * text. Key(n) and Document(n) address the same seeded document. Most pages are checked for the
 * joined P&ID titles and the shared others fields, and unit labels are checked against the unit
 * code stored in the document.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xunit;
using ZalmeDex;

namespace ZalmeDex.Tests
{
    // The PSI pages (jobs 19-34), opened from a Mechanical Integrity task over the equipment of stubs/Server/data/psi.json.
    public class PsiTests
    {
        /// <summary>
        /// Pads n to twelve digits after a fixed prefix, so Key(7) ends in 000000000007.
        /// </summary>
        static string Key(int n) => "90000000-0000-4000-8000-" + n.ToString("D12");

        // Opens the MI task of the tag as the MI list does (its page loads the P&IDs).
        static void OpenTask(string tag)
        {
            // First throws when no MI task has the tag, which fails the test; callers open the MI
            // list beforehand.
            var task = AppData.MITaskExecutionList.First(t => t.itemTag == tag);
            AppData.selectedItemTag = task.itemTag;
            // The task id is turned into a string and parsed as a Guid; Parse throws if the id is
            // malformed.
            AppData.selectedId = Guid.Parse(task.task.id.ToString());
            AppData.selectedTaskid = task.taskId;
            // The task page is pushed first so the PSI page opened next sits above it, as it does
            // when opened from the task.
            TextScreen.Invoke(() => Application.Current.MainPage.Navigation.PushAsync(new TaskExecutionModelPage()));
        }

        // Logs in, opens the MI task of the tag, pushes the PSI page as Clickedto_OpenPSI does and returns the screen.
        static string Shows(string tag, Func<Page> page, params string[] shown)
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_MITasks");
            OpenTask(tag);
            // page is a factory, so the PSI page is only built once the task page is open.
            TextScreen.Invoke(() => Application.Current.MainPage.Navigation.PushAsync(page()));
            // show renders the current screen without acting on it.
            string screen = TestApp.Do("show");
            foreach (var text in shown) Assert.Contains(text, screen);
            return screen;
        }

        /// <summary>
        /// Pids is how the two P&amp;ID titles render when joined; Others is the shared others list
        /// rendered as name and value pairs.
        /// </summary>
        const string Pids = "PID-101, PID-102", Others = "Insulation 2 in foam Paint Safety yellow";

        // A PSI document as the app's database holds it after login.
        static Couchbase.Lite.Document Document(int n) => CouchbaseReplicator.database.GetDocument(Key(n));

        [Fact]
        public void Pump()
        {
            string screen = Shows("P-150", () => new ProcessSaftyInformation(Key(1), "Pump"),
                "Pump_Type1: Centrifugal", "Pump_Service: Ammonia", "Pump_Pid: " + Pids, "Pump_MotorType: DC", "PumpVoltage: Voltage(milivolts):", Others);
            // The head is a length, in the units of the inlet and outlet.
            Assert.Contains("Head: Head(" + new[] { "in", "ft", "mm", "m" }[int.Parse(Document(1).GetString("headUnit")) - 1] + "):", screen);
            // The duty flow is a flow.
            Assert.Contains("DutyFlow: Duty Flow(" + new[] { "lb/m", "lb/hr", "g/m", "g/hr", "kg/m", "kg/hr", "GPM" }[int.Parse(Document(1).GetString("dutyFlowUnits")) - 1] + "):", screen);
        }

        // A value missing from a list of the document (a stage's inlet pressure, a P&ID's title) stops its reading: the page says so.
        [Fact]
        public void A_document_that_cannot_be_read_is_told()
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_MITasks");
            TestApp.Do("network off"); // the broken copies stay on the device
            // Each entry gives the document to copy, the list and key to null in it, a page
            // factory taking the copy's id and the alert expected.
            foreach (var (n, list, key, page, message) in new (int, string, string, Func<string, Page>, string)[] {
                (6, "stageDetails", "inletPressure", id => new PSICompressor(id, "Compressor", "c0000000-0000-4000-8000-000000000001"), "The compressor data could not be read."),
                (2, "pAndId", "pandID_Title", id => new PSIVessel(id, "Vessel"), "The vessel data could not be read.") })
            {
                // Works on a copy under a new id, so the seeded document stays whole for the other
                // tests.
                var copy = new Couchbase.Lite.MutableDocument(Guid.NewGuid().ToString(), Document(n).ToDictionary());
                // Nulls the key in the first entry of the list.
                copy.GetArray(list).GetDictionary(0).SetString(key, null);
                CouchbaseReplicator.database.Save(copy);
                TextScreen.Invoke(() => Application.Current.MainPage.Navigation.PushAsync(page(copy.Id)));
                // show lets the page load the copy, so its alert can be read.
                TestApp.Do("show");
                Assert.Equal(message, TextScreen.Pending?.Message);
                TestApp.Do("answer OK");
                // Removes the copy from the local database.
                CouchbaseReplicator.database.Delete(CouchbaseReplicator.database.GetDocument(copy.Id));
            }
        }

        [Fact]
        public void Vessel() => Shows("V-201", () => new PSIVessel(Key(2), "Vessel"),
            "Vessel_Pid: " + Pids, "Vessel_Field: Insulated", "Vessel_VisualLiquidLevelIndicator: Tubular", "Vessel_NationalBoardStamp: Yes", Others);

        [Fact]
        public void Valve()
        {
            string screen = Shows("XV-301", () => new PSIValves(Key(3), "Valve"),
                "Valves_Pid: " + Pids, "Valves_Type: Hand Valve", "Valves_ConnectionType: Flange", "Valves_SealMaterialConstruction: Teflon");
            // Builds the expected row from the valve document's own others list: each field name
            // and value, all joined by spaces, must appear as row #0.
            var others = Document(3).GetArray("others").Select(f => (Couchbase.Lite.DictionaryObject)f);
            Assert.Contains("#0 " + string.Join(" ", others.Select(f => f.GetString("fieldname") + " " + f.GetString("value"))), screen);
            // No HTML document markup may reach the screen.
            Assert.DoesNotContain("<!DOCTYPE", screen);
        }

        [Fact]
        public void Evaporator() => Shows("EV-401", () => new PSIEvaporator(Key(4), "Evaporator"),
            "Evaporator_Pid: " + Pids, "Evaporator_EType: Forced-Air Evaporator Coils", "EFAirEvaporatorCoils_Defrost_Type: Air", "EFAirEvaporatorCoils_Drive_Type: Belt", Others);

        [Fact]
        public void Evaporative_condenser() => Shows("EC-501", () => new PSIEvaporatorCondenser(Key(5), "EvaporativeCondenser"),
            "EvaporatorCondenser_Pid: " + Pids, "EvaporatorCondenser_CondenserType: AirCooled", "EvaporatorCondenserAirCooled_MaximumDesig_PressureUnits: Maximum Design Pressure (PSIA):", Others);

        [Fact]
        public void Compressor_with_its_stages() => Shows("C-601", () => new PSICompressor(Key(6), "Compressor", "c0000000-0000-4000-8000-000000000001"),
            "Compressor_Pid: " + Pids, "Compressor_Application: Multi Stage", "Compressor_BeltSize: Belt Size(cm):", "Compressor_Motive_Driver: Electric Motor",
            "Label: 180\n          Label: PSIG", Others);

        [Fact]
        public void Tank() => Shows("TK-701", () => new PSITank(Key(7), "Tank"),
            "Pid: " + Pids, "Type1: API", "Diameterunit: Diameter (in):", "Design_Capacity: Design Capacity: (ft³):", Others);

        [Fact]
        public void Heat_exchanger()
        {
            string screen = Shows("HX-801", () => new PSIHeatExchanger(Key(8), "HeatExchanger"),
                "HeatExchanger_Pid: " + Pids, "HeatExchanger_Type: Shell And Tube", "HeatExchanger_TubeMaterial: Carbon Steel", "HeatExchanger_National_Board_Yes: Yes", Others);
            // The trailing newline makes the whole tube count match, not just its start.
            Assert.Contains("HeatExchanger_NumberofTubes: " + Document(8).GetString("noOfTubes") + "\n", screen);
        }

        [Fact]
        public void Air_handler() => Shows("AH-901", () => new PSIAirHandler(Key(9), "AirHandler"),
            "AirHandler_Pid: " + Pids, "AirHandler_DefrostType: Air", "AirHandler_TotalInternalVolume_Unit: Total Internal Volume (m³):", Others);

        [Fact]
        public void Fan() => Shows("F-1001", () => new PSIFan(Key(10), "Fan"),
            "Fan_tagno: F-1001", "txtOutputDirection: Vertical/Upward", "FanOutputVelocityWithUnits: Fan Output Velocity (FPM):", "Fan_sailSwitchYes: Yes", Others);

        [Fact]
        public void Detector() => Shows("AD-1101", () => new PSIDetector(Key(11), "Detector"),
            "Detector_Type: Fixed", "Detector_Service: Ammonia", "Detector_Sensor_Range_Unit: Range (%) :", Others);

        [Fact]
        public void Instrument_and_its_cause_and_effects()
        {
            Shows("PT-1201", () => new Instrument(Key(12), "Instrument"),
                "Pid_Instrument: " + Pids, "Instrument_Type: Pressure", "Instrument_ConnectionType: Flange", Others);
            // Tapping the page's button opens the instrument's cause and effect screen.
            string effects = TestApp.Do("tap button");
            Assert.Contains("CauseEffect_Functional_Description_Control: Suction pressure high alarm", effects);
            Assert.Contains("CauseEffect_Alarm_SetPoint: Energized/On", effects);
            Assert.Contains("Stop compressor C-601 C-601 High stage screw compressor PID-101 Manual", effects);
        }

        [Fact]
        public void Specialty() => Shows("SP-1301", () => new PSISpecialty(Key(13), "Specialty"),
            "SpecialtyPid: " + Pids, "SpecialtyDescription: Ammonia diffusion tank", "SpecialtyService: Ammonia", Others);

        [Fact]
        public void Critical_and_non_critical_safeguards()
        {
            // The same page class serves both documents; its critical flag renders as Yes for one
            // and No for the other.
            Shows("CE-1401", () => new Critical_NonCriticalcauseeffects(Key(14), "Critical Safeguards"),
                "CauseEffect_Critical: Yes", "CauseEffect_Trip_SetPoint: De-Energized/Off", "Stop compressor C-601 C-601 High stage screw compressor PID-101 Manual");
            Shows("CE-1501", () => new Critical_NonCriticalcauseeffects(Key(15), "Non-Critical Safeguards"),
                "CauseEffect_Critical: No", "CauseEffect_Functional_Description_Control: Low oil pressure warning");
        }

        [Fact]
        public void Relief_valve_and_rupture_disk()
        {
            // One relief device page covers both a pilot-type valve and a rupture disk; each
            // document brings up its own section.
            Shows("RV-1601", () => new ZalmeDex.Views.PSIReliefDevice(Key(16), "Relief Devices"),
                "ReliefDevice_PAndid: " + Pids, "ReliefDevice_ProtectedEquipment: V-201, C-601", "txtRDForConventionalPilotandBellowValves_ConnectionType: Threaded",
                "Capacity (lb/hr):");
            Shows("RD-1801", () => new ZalmeDex.Views.PSIReliefDevice(Key(18), "Relief Devices"),
                "txtRDForRuptureDisks_DiskType: Reverse Acting", "txtRDForRuptureDisks_HolderType: Bolted", "txtRDForRuptureDisks_TapSize: 1/2 in");
        }

        [Fact]
        public void Open_PSI_opens_the_page_of_the_task_equipment()
        {
            TestApp.LogIn();
            TestApp.Do("tap Button_MITasks");
            // Each tuple gives the task tag, the type name of the page that Open PSI must push and
            // a description that page shows.
            var pages = new[] {
                ("P-150", "ProcessSaftyInformation", "Ammonia transfer pump"), ("V-201", "PSIVessel", "High pressure receiver"), ("XV-301", "PSIValves", "King valve"),
                ("EV-401", "PSIEvaporator", "Freezer evaporator coil"),
                ("EC-501", "PSIEvaporatorCondenser", "Roof evaporative condenser"), ("C-601", "PSICompressor", "High stage screw compressor"),
                ("TK-701", "PSITank", "Glycol storage tank"), ("HX-801", "PSIHeatExchanger", "Oil cooler"),
                ("AH-901", "PSIAirHandler", "Dock air handler"), ("F-1001", "PSIFan", "Engine room exhaust fan"), ("AD-1101", "PSIDetector", "Engine room ammonia detector"),
                ("PT-1201", "Instrument", "Suction pressure transmitter"), ("SP-1301", "PSISpecialty", "Ammonia diffusion tank"),
                ("CE-1401", "Critical_NonCriticalcauseeffects", "High level shutdown of receiver"),
                ("CE-1501", "Critical_NonCriticalcauseeffects", "Low oil pressure warning"), ("RV-1601", "PSIReliefDevice", "Receiver relief valve") };
            foreach (var (tag, page, description) in pages)
            {
                OpenTask(tag);
                // The top of the navigation stack must then be the page type listed for the task's
                // equipment.
                string screen = TestApp.Do("tap btnOpenPSI");
                var nav = Application.Current.MainPage.Navigation;
                Assert.Equal(page, nav.NavigationStack.Last().GetType().Name);
                Assert.Contains(description, screen);
                // Two backs pop the PSI page and the task page, so the next task starts from the
                // MI list.
                TestApp.Do("back");
                TestApp.Do("back");
            }
        }
    }
}
