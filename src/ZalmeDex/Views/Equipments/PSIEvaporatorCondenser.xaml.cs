using Couchbase.Lite;
using Couchbase.Lite.Query;
using ZalmeDex.Helpers;
using System;
using System.Collections.Generic;

using System.Linq;

using Xamarin.Forms;

namespace ZalmeDex
{
    public partial class PSIEvaporatorCondenser : ContentPage
    {
        public void GetData()
        {
            this.Title = "Process Safety Information";
            var query = QueryBuilder
               .Select(SelectResult.All(), SelectResult.Expression(Meta.ID))
               .From(DataSource.Database(CouchbaseReplicator.database))
               .Where(Expression.Property("documentType").EqualTo(Expression.String(Equipment)));

            try
            {
                List<Result> myresult = query.Execute().AllResults();
                AppData.Process_SafetyInformation_EvaporatorCondenser = new List<Evaporator_Condenser>();
                foreach (Result myresult1 in myresult)
                {
                    List<FieldModel> OtherList = new List<FieldModel>();
                    List<string> pAndID = new List<string>();
                    List<string> pAndID_id = new List<string>();
                    var key = myresult1[1].ToString();
                    if (Key1 == key)
                    {
                        var payload = myresult1[CouchbaseReplicator.dbName].Dictionary.GetArray("files");
                        List<FilesModel> PSIFilesList = new List<FilesModel>();
                        if (payload != null)
                        {
                            foreach (var file in payload)
                            {
                                List<KeyValuePair<string, object>> myfile = ((DictionaryObject)file).ToList();
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "attachmenttype")
                                    {
                                        if (myfile[i].Value == null)
                                        {
                                            Fileattachment = "";
                                            break;
                                        }
                                        Fileattachment = myfile[i].Value.ToString();
                                        break;

                                    }
                                }
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "fileid")
                                    {
                                        fileid = myfile[i].Value.ToString();
                                        break;

                                    }
                                }
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "filename")
                                    {
                                        Filename = myfile[i].Value.ToString();
                                        break;

                                    }
                                }
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "filetitle")
                                    {
                                        Filetitle = myfile[i].Value.ToString();
                                        break;

                                    }
                                }
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "filetype")
                                    {
                                        Filetype = myfile[i].Value.ToString();
                                        break;

                                    }
                                }
                                PSIFilesList.Add(new FilesModel
                                {
                                    attachmenttype = Fileattachment,
                                    fileid = fileid,
                                    filename = Filename,
                                    filetype = Filetype,
                                    filetitle = Filetitle,
                                });
                            }
                        }
                        string tagNumber = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tagNo");
                        var payload10encrypte = myresult1[CouchbaseReplicator.dbName].Dictionary.GetArray("pAndId");
                        if (payload10encrypte != null)
                        {
                            pAndID = new List<string>();
                            pAndID_id = new List<string>();
                            foreach (var file in payload10encrypte)
                            {
                                List<KeyValuePair<string, object>> myfile = ((DictionaryObject)file).ToList();
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "pandID_Title")
                                    {
                                        pAndID.Add(myfile[i].Value.ToString());

                                    }
                                    else if (myfile[i].Key == "id")
                                    {
                                        pAndID_id.Add(myfile[i].Value.ToString());

                                    }

                                }
                            }
                            lst_lstPAndId_id.Add(pAndID_id);
                            lst_lstPAndId_pandId.Add(pAndID);
                        }
                        string service = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("service");
                        var tubeAndFinMaterialType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeandFinMaterialType");
                        var otherTubeFinMaterialType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("otherTubeFinMaterialType");
                        var otherService = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("otherService");
                        var txt = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("text");
                        var modelNumber = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("modelNumber");
                        if(myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("conType")==null)
                        {
                            conType = "default";
                        }
                        else
                        { 
                        conType = Evaporator_CondenserTypeList[Convert.ToInt32(myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("conType")) - 1];
                        }
                        var gearMake = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("gearMake");
                        var gearRatio = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("gearRatio");
                        var gearYes = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("gearYes");
                        var coilFinMat = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coilFinMat");
                        var coilTubeMat = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeMat");
                        var coilTubeVol = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeVol");
                        var refCapacity = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("refCapacity");

                        var manufacture = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("manufacturePump");
                        var model = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("modelPump");
                        var yearManufactured = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpFrameSize");
                        var serialNumber = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorPower");
                        var desCode = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorSpeed");
                        var maxWorkingPress = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorType");
                        var maxWorkingTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorVoltage");
                        var frameSize = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpNo");
                        var serialNumberFan = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpYes");
                        var type = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorFullLoadAmps");
                        var speed = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorManufacture");
                        var speedUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorVoltageUnit");
                        var power = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxPumpWorkingPressure");
                        var powerUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxPumpWorkingPressureUnits");
                        var voltage = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxPumpWorkingTemperature");
                        var voltageUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxPumpWorkingTemperatureUnits");
                        var fullLoadAmps = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufacturedPump");
                        var fullLoadAmpsUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaterial");
                        var singlePhase = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxPressure");
                        var threePhase = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxWorkTemp");
                        var frequency = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMedium");
                        var frequencyUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxPressureUnits");
                        var beltSize = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("shellMaxWorkTempUnits");
                        var serialNumberPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeConstructMat");
                        var frameSizePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeDiameter");
                        var typePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeFineMaterial");
                        var speedPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeLength");
                        var speedUnitPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxPressure");
                        var powerPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxWorkTemp");
                        var powerUnitPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMedium");
                        var voltagePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeVolume");
                        var voltageUnitPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeVolumeUnit");
                        var fullLoadAmpsPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("refCapacityUnit");
                        var fullLoadAmpsUnitPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeDiameterUnit");
                        var singlePhasePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerateMassUnit");
                        var threePhasePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeLengthUnit");
                        var frequencyUnitPump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaterialOther");
                        var beltSizePump = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxPressureUnits");
                        var natinalBoardNumber = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("noOfTubes");
                        var nationalBoardNumber = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("plateThicknessUnits");
                        var nationalBoardYes = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("plateThickness");
                        var testType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("plateMaterial");
                        var testTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("plateMaterialOther");
                        var testTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("noOfPlates");
                        var testPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressure");
                        var testPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTemp");
                        var type1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("motorFrameSize");
                        var maxNoOfPlates = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxNoOfPlates");
                        var appType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressure");
                        var connType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTemp");
                        var dirOfRotation = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTempPressureUnits");
                        var fanMotorSize = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxTempUnits");
                        var fanRotDir = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTempPressure");
                        var fineConstructMat = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxWorkTempUnits");
                        var gasketMaterial = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressureTemp");
                        var gasketType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressureTempUnits");
                        var heatArea = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coldMaxPressureUnits");
                        var heatAreaUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressureTemp");
                        var heatCapacity = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressureTempUnits");
                        var heatCapUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxPressureUnits");
                        var invType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTempPressureUnits");
                        var maxRotationSpeed = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTempsUnits");
                        var primaryVol = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("hotMaxWorkTempPressure");
                        var primaryVolUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("volPerChannelUnits");
                        var pumpMotorSize = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("wetBulbTemp");
                        var refrigerateMass = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("wetBulbTempUnits");
                        var secVolume1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("condensingPressure");
                        var secVolumeUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("condensingPressureUnits");
                        var showData = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("condensingTemp");
                        var volPerChannel = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("condensingTempUnits");
                        var webBulbTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("waterFlow");
                        var desAirCapacity = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("waterFlowUnits");
                        var desAirCapacityunits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("totalInternalVol");
                        var totalInternalVolUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("totalInternalVolUnits");
                        var pumpequipped = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("pumpYes").ToString();
                        var driveType = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("driveType");
                        var designCapacity = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designCap");


                        var designCapacityUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designCapUnits");
                        var operatingSpeed = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("operatingSpeed");
                        var operatingSpeedUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("operatingSpeedUnits");
                        var maxProcessTemp = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxRefrigerTemp");
                        var maxProcessTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxRefrigerTempUnits");
                        var maxProcesPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxRefrigerPressure");
                        var maxProcesPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxRefrigerPressureUnits");
                        var maxDesignWorkPress = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignWorkPress");
                        var maxDesignWorkPressUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignWorkPressUnits");

                        var manufacturer = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("manufacture");
                        var model1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("model");
                        var yearManufactured1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufactured");
                        var serialNumber1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumber");
                        var desCode1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("desCode");
                        var maxWorkingPress1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingPressure");
                        var maxWorkingPressUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingPressureUnits");
                        var maxWorkingTemp1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxworkingTemperature");
                        var maxWorkingTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxWorkingTemperatureUnits");
                        var maxDesignPressure = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignPressure");
                        var maxDesignPressureUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxDesignPressureUnits");


                        var manufacturer1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("manufactureFan");
                        var model2 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("modelFan");
                        var yearManufactured2 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("yearManufacturedFan");
                        var serialNumber2 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumberFan");
                        var frameSize1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frameSize");
                        var type2 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("type");
                        var speed1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("speed");
                        var speedUnit1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("speedUnit");
                        var power1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("power");
                        var powerUnit1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("powerUnit");
                        var voltage1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("voltage");
                        var voltageUnit1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("voltageUnit");
                        var fullLoadAmps1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmps");
                        var fullLoadAmpsUnit1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsUnit");
                        var singlePhase1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("singlePhase").ToString();
                        var threePhase1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("threePhase").ToString();
                        var frequency1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frequency");
                        var frequencyUnit1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyUnit");
                        var beltSize1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("beltSize");

                        //pump
                        var serialNumberPump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("serialNumberPump");
                        var frameSizePump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frameSizePump");
                        var typePump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("typePump");
                        var speedPump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("speedPump");
                        var speedUnitPump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("speedUnitPump");
                        var powerPump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("powerPump");
                        var powerUnitPump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("powerUnitPump");
                        var voltagePump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("voltagePump");
                        var voltageUnitPump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("voltageUnitPump");
                        var fullLoadAmpsPump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsPump");
                        var fullLoadAmpsUnitPump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fullLoadAmpsUnitPump");
                        var singlePhasePump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("singlePhasePump").ToString();
                        var threePhasePump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("threePhasePump").ToString();
                        var frequencyPump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyPump");
                        var frequencyUnitPump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("frequencyUnitPump");
                        var beltSizePump1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("beltSizePump");
                        var natinalBoardNumber1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("natinalBoardNumber");
                        var nationalBoardNumber1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("nationalBoardNumber");
                        var nationalBoardYes1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetBoolean("nationalBoardYes");
                        var testType1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("testType");
                        var testTemp1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("testTemp");
                        var testTempUnits1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("testTempUnits");
                        var testPressure1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("testPressure");
                        var testPressureUnits1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("testPressureUnits");



                        var connType1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("connType");
                        var dirOfRotation1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("dirOfRotation");
                        var fanMotorSize1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fanMotorSize");
                        var fanRotDir1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fanRotDir");
                        var fineConstructMat1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("fineConstructMat");
                        var gasketMaterial1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("gasketMaterial");
                        var gasketType1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("gasketType");
                        var heatArea1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("heatArea");
                        var heatAreaUnits1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("heatAreaUnits");
                        var heatCapacity1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("heatCapacity");
                        var heatCapUnits1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("heatCapUnit");
                        var invType1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("invType");
                        var maxRotationSpeed1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("maxRotationSpeed");
                        var primaryVol1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("primaryVol");
                        var primaryVolUnits1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("primaryVolUnits");
                        var appType1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("appType");
                        var pumpMotorSize1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("pumpMotorSize");
                        var refrigerateMass1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("refrigerateMass");
                        var secVolume2 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("secVolume");
                        var secVolumeUnits1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("secVolumeUnits");
                        var showData1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("showData");
                        var volPerChannel1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("volPerChannel");
                        var webBulbTemp1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("webBulbTemp");
                        var desAirCapacity1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designAirCapacity");
                        var desAirCapacityunits1 = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designAirCapacityUnits");
                        var desHeatRejectCapacity = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designHeatRejectCapacity");
                        var desHeatRejectCapacityUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("designHeatRejectCapacityUnits");

                        var coilTubeVolumeUnit = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("coilTubeVolumeUnit");
                        var tubeMaxWorkTempUnits = myresult1[CouchbaseReplicator.dbName].Dictionary.GetString("tubeMaxWorkTempUnits");
                        ///////////////others
                        var others = myresult1[CouchbaseReplicator.dbName].Dictionary.GetArray("others");
                        if (others != null && others.Count > 0)
                        {
                            foreach (var file in others)
                            {
                                List<KeyValuePair<string, object>> myfile = ((DictionaryObject)file).ToList();
                                string k = "";
                                string v = "";
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "fieldname")
                                    {
                                        if (myfile[i].Value == null)
                                        {
                                            break;
                                        }
                                        k = myfile[i].Value.ToString();
                                        break;
                                    }
                                }
                                for (int i = 0; i < myfile.Count; i++)
                                {
                                    if (myfile[i].Key == "value")
                                    {
                                        if (myfile[i].Value == null)
                                        {
                                            break;
                                        }
                                        v = myfile[i].Value.ToString();
                                        break;
                                    }
                                }
                                FieldModel obj1 = new FieldModel()
                                {
                                    fieldname = k,
                                    value = v,
                                };
                                OtherList.Add(obj1);
                            }
                        }



                        AppData.Process_SafetyInformation_EvaporatorCondenser.Add(new Evaporator_Condenser
                        {
                            tagNo = tagNumber,
                            pAndId = pAndID,
                            tubeFinMaterial = typePump,
                            tubeFinMaterialType=tubeAndFinMaterialType,
                            service = service,
                            otherService=otherService,
                            otherTubeFinMaterialType=otherTubeFinMaterialType,
                            text = txt,
                            modelNumber = modelNumber,
                            conType = conType,
                            designWetBulbTemp = pumpMotorSize,
                            designWetBulbTempUnits = refrigerateMass,
                            designCondensingTemp = showData,
                            designCondensingTempUnits = volPerChannel,
                            designCondensingPressure = secVolume1,
                            designCondensingPressureUnits = secVolumeUnits,
                            designWaterFlow = webBulbTemp,
                            designWaterFlowUnits = desAirCapacity,
                            totalInternalVolume = desAirCapacityunits,
                            totalInternalVolumeUnits = totalInternalVolUnits,
                            maxDesignPressure = maxDesignPressure,
                            maxDesignPressureUnits = maxDesignPressureUnits,
                            tubeMaxWorkTempUnits = tubeMaxWorkTempUnits,
                            volPerChannelUnits = primaryVolUnits,
                            coilTubeVolumeUnit = coilTubeVolumeUnit,
                            gearMake = gearMake,
                            gearRatio = gearRatio,
                            gearYes = gearYes,
                            coilTubeMat = coilTubeMat,
                            noOfTubes = natinalBoardNumber,
                            coilTubeVol = coilTubeVol,
                            tubeConstructMat = serialNumberPump,
                            tubeDiameter = frameSizePump,
                            tubeDiameterUnit = fullLoadAmpsUnitPump,
                            tubeLength = speedPump,
                            tubeMaterialOther = frequencyUnitPump,
                            tubeMaxPressure = speedUnitPump,
                            tubeMaxPressureUnits = beltSizePump,
                            tubeMaxWorkTemp = powerPump,
                            tubeMedium = powerUnitPump,
                            tubeVolume = voltagePump,
                            tubeVolumeUnit = voltageUnitPump,
                            refCapacityUnit = fullLoadAmpsPump,
                            refCapacity = refCapacity,
                            motorFrameSize = type1,
                            refrigerateMassUnit = singlePhasePump,
                            pumpMotorFullLoadAmps = type,
                            pumpMotorManufacture = speed,
                            pumpMotorPower = serialNumber,
                            pumpMotorSpeed = desCode,
                            pumpMotorType = maxWorkingPress,
                            pumpMotorVoltage = maxWorkingTemp,
                            pumpMotorVoltageUnits = speedUnit,
                            pumpNo = frameSize,
                            pumpYes = serialNumberFan,
                            pumpFrameSize = yearManufactured,
                            maxPumpWorkingPressre = power,
                            maxPumpWorkingPressreUnits = powerUnit,
                            maxPumpWorkingTemperature = voltage,
                            maxPumpWorkingTemperatureUnits = voltageUnit,
                            plateMaterial = testType,
                            plateMaterialOther = testTemp,
                            plateThickness = nationalBoardYes,
                            plateThicknessUnits = nationalBoardNumber,
                            maxNoOfPlates = maxNoOfPlates,
                            noOfPlates = testTempUnits,
                            coilFinMat = coilFinMat,
                            coldMaxPressure = appType,
                            coldMaxPressureTemp = gasketMaterial,
                            coldMaxPressureTempUnits = gasketType,
                            coldMaxPressureUnits = heatArea,
                            coldMaxTempUnits = fanMotorSize,
                            coldMaxWorkTemp = connType,
                            coldMaxWorkTempPressure = fanRotDir,
                            coldMaxWorkTempPressureUnits = dirOfRotation,
                            coldMaxWorkTempUnits = fineConstructMat,
                            hotMaxPressure = testPressure,
                            hotMaxPressureTemp = heatAreaUnits,
                            hotMaxPressureTempUnits = heatCapacity,
                            hotMaxPressureUnits = heatCapUnits,
                            hotMaxWorkTemp = testPressureUnits,
                            hotMaxWorkTempPressure = primaryVol,
                            hotMaxWorkTempPressureUnits = invType,
                            hotMaxWorkTempUnits = maxRotationSpeed,
                            testTempUnits = testTempUnits1,
                            shellMaterial = fullLoadAmpsUnit,
                            shellMaxPressure = singlePhase,
                            shellMaxPressureUnits = frequencyUnit,
                            shellMaxWorkTemp = threePhase,
                            shellMaxWorkTempUnits = beltSize,
                            shellMedium = frequency,
                            tubeLengthUnit = threePhasePump,
                            appType = appType1,
                            designAirCapacity = desAirCapacity1,
                            designAirCapacityUnits = desAirCapacityunits1,
                            designHeatRejectCapacity = desHeatRejectCapacity,
                            designHeatRejectCapacityUnits = desHeatRejectCapacityUnits,
                            heatArea = heatArea1,
                            heatAreaUnits = heatAreaUnits1,
                            connType = connType1,
                            dirOfRotation = dirOfRotation1,
                            fanRotDir = fanRotDir1,
                            fanMotorSize = fanMotorSize1,
                            fineConstructMat = fineConstructMat1,
                            gasketMaterial = gasketMaterial1,
                            gasketType = gasketType1,
                            heatCapacity = heatCapacity1,
                            heatCapUnits = heatCapUnits1,
                            invType = invType1,
                            maxRotationSpeed = maxRotationSpeed1,
                            showData = showData1,
                            secVolume = secVolume2,
                            secVolumeUnits = secVolumeUnits1,
                            pumpMotorSize = pumpMotorSize1,
                            primaryVol = primaryVol1,
                            primaryVolUnits = primaryVolUnits1,
                            volPerChannel = volPerChannel1,
                            refrigerateMass = refrigerateMass1,
                            webBulbTemp = webBulbTemp1,
                            pumpequipped = pumpequipped,
                            driveType = driveType,

                            designCapacity = designCapacity,
                            designCapacityUnits = designCapacityUnits,
                            operatingSpeed = operatingSpeed,
                            operatingSpeedUnits = operatingSpeedUnits,
                            maxProcessTemp = maxProcessTemp,
                            maxProcesPressure = maxProcesPressure,
                            maxProcessTempUnits = maxProcessTempUnits,
                            maxProcesPressureUnits = maxProcesPressureUnits,
                            maxDesignWorkPress = maxDesignWorkPress,
                            maxDesignWorkPressUnits = maxDesignWorkPressUnits,
                            nationalBoardNumber = nationalBoardNumber1,
                            natinalBoardNumber = natinalBoardNumber1,
                            nationalBoardYes = nationalBoardYes1,
                            testTemp = testTemp1,
                            testType = testType1,
                            testPressure = testPressure1,
                            testPressureUnits = testPressureUnits1,
                            PumpFrameSize = yearManufactured,
                            manufacturer = manufacturer,
                            model = model1,
                            yearManufactured = yearManufactured1,
                            serialNumber = serialNumber1,
                            desCode = desCode1,
                            maxWorkingPress = maxWorkingPress1,
                            maxWorkingPressUnits = maxWorkingPressUnits,
                            maxWorkingTemp = maxWorkingTemp1,
                            maxWorkingTempUnits = maxWorkingTempUnits,
                            manufactureFan = manufacturer1,
                            modelFan = model2,
                            yearManufacturedFan = yearManufactured2,
                            frameSize = frameSize1,
                            serialNumberFan = serialNumber2,
                            type = type2,
                            speed = speed1,
                            speedUnit = speedUnit1,
                            power = power1,
                            powerUnit = powerUnit1,
                            voltage = voltage1,
                            voltageUnit = voltageUnit1,
                            fullLoadAmps = fullLoadAmps1,
                            fullLoadAmpsUnit = fullLoadAmpsUnit1,
                            frequency = frequency1,
                            frequencyUnit = frequencyUnit1,
                            beltSize = beltSize1,
                            threePhase = threePhase1,
                            singlePhase = singlePhase1,
                            manufacturePump = manufacture,
                            modelPump = model,
                            yearManufacturedPump = fullLoadAmps,
                            frameSizePump = frameSizePump1,
                            serialNumberPump = serialNumberPump1,
                            typePump = typePump1,
                            speedPump = speedPump1,
                            speedUnitPump = speedUnitPump1,
                            powerPump = powerPump1,
                            powerUnitPump = powerUnitPump1,
                            voltagePump = voltagePump1,
                            voltageUnitPump = voltageUnitPump1,
                            fullLoadAmpsPump = fullLoadAmpsPump1,
                            fullLoadAmpsUnitPump = fullLoadAmpsUnitPump1,
                            frequencyPump = frequencyPump1,
                            frequencyUnitPump = frequencyUnitPump1,
                            beltSizePump = beltSizePump1,
                            threePhasePump = threePhasePump1,
                            singlePhasePump = singlePhasePump1,
                            others = OtherList,
                        }); ; ;
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

    }
}
