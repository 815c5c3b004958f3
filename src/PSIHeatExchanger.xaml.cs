using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RestSharp;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalmeDex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PSIHeatExchanger : ContentPage
	{
      #region Variable
      string pandID_Id = "";
      string Equipment = "";
      string Key1 = "";
      List<List<string>> lst_lstPAndId_pandId = new List<List<string>>();
      List<List<string>> lst_lstPAndId_id = new List<List<string>>();
      List<string> refrigerateMassUnitunitlist, MotorTypelist, HeatTypeList, HeatAreaList, testTypeList, FanRotDirectionlist, Voltageunitlist, typelist, MaxWorkingPressureunit, RefCapacityunitlist, Connectionlist, Tubemateriallist, sideMedium, Temperaturelist, driveTypelist, DesignCondensingPressureunit, DesignValuelist, HeatTransferCapacitylist, HeatTransferCapacitylist1, HeatTransferArealist, TubeOdlist, FinMaterialList;
      #endregion
      public PSIHeatExchanger (string Key, string equipment)
		{
			InitializeComponent ();
         Equipment = equipment;
         Key1 = Key;
         lblHeatExchanger_pAndid.Text = "P&ID: ";

         refrigerateMassUnitunitlist = new List<string>();
         refrigerateMassUnitunitlist.Add("SCFM");
         refrigerateMassUnitunitlist.Add("SCFH");
         refrigerateMassUnitunitlist.Add("SCMM");
         refrigerateMassUnitunitlist.Add("SCMH");
         refrigerateMassUnitunitlist.Add("lb/m");
         refrigerateMassUnitunitlist.Add("lb/hr");
         refrigerateMassUnitunitlist.Add("g/m");
         refrigerateMassUnitunitlist.Add("g/hr");
         refrigerateMassUnitunitlist.Add("kg/m");
         refrigerateMassUnitunitlist.Add("kg/hr");
         refrigerateMassUnitunitlist.Add("GPM");
         refrigerateMassUnitunitlist.Add("N/A");

         MotorTypelist = new List<string>();
         MotorTypelist.Add("DC");
         MotorTypelist.Add("AC");
         MotorTypelist.Add("Shunt");
         MotorTypelist.Add("Compound");

         HeatTypeList = new List<string>();
         HeatTypeList.Add("BTU");
         HeatTypeList.Add("J");
         HeatTypeList.Add("W");
         HeatTypeList.Add("kW");
         HeatTypeList.Add("kWh");

         HeatAreaList = new List<string>();
         HeatAreaList.Add("in²");
         HeatAreaList.Add("ft²");
         HeatAreaList.Add("yd²");
         HeatAreaList.Add("mm²");
         HeatAreaList.Add("cm²");
         HeatAreaList.Add("m²");

         testTypeList = new List<string>();
         testTypeList.Add("Pneumatic");
         testTypeList.Add("Hydraulic");
         testTypeList.Add("Other");

         FanRotDirectionlist = new List<string>();
         FanRotDirectionlist.Add("Not Available");
         FanRotDirectionlist.Add("Push");
         FanRotDirectionlist.Add("Pull");

         Voltageunitlist = new List<string>();
         Voltageunitlist.Add("milivolts");
         Voltageunitlist.Add("volts");
         Voltageunitlist.Add("kilovolts");

         typelist = new List<string>();
         typelist.Add("Shell And Tube");
         typelist.Add("Plate And Frame");
         typelist.Add("Air-Cooled");
         typelist.Add("Double Pipe");
         typelist.Add("Scrapped/Swept Surface");
         typelist.Add("Jacketed Tanks");

         MaxWorkingPressureunit = new List<string>();
         MaxWorkingPressureunit.Add("PSIA");
         MaxWorkingPressureunit.Add("PSIG");
         MaxWorkingPressureunit.Add("Pa");
         MaxWorkingPressureunit.Add("kPa");
         MaxWorkingPressureunit.Add("ATM");
         MaxWorkingPressureunit.Add("Torr");
         MaxWorkingPressureunit.Add("in-Hg");
         MaxWorkingPressureunit.Add("Bar");
         MaxWorkingPressureunit.Add("mBar");
         MaxWorkingPressureunit.Add("mm-hg");
         MaxWorkingPressureunit.Add("mm-H₂O");
         MaxWorkingPressureunit.Add("in-H₂O");

         RefCapacityunitlist = new List<string>();
         RefCapacityunitlist.Add("ft³");
         RefCapacityunitlist.Add("m³");
         RefCapacityunitlist.Add("cm³");
         RefCapacityunitlist.Add("in³");

         Connectionlist = new List<string>();
         Connectionlist.Add("Flange");
         Connectionlist.Add("Threaded");
         Connectionlist.Add("Weld-in line");

         Tubemateriallist = new List<string>();
         Tubemateriallist.Add("Carbon Steel");
         Tubemateriallist.Add("Stainless Steel");
         Tubemateriallist.Add("Aluminium");

         sideMedium = new List<string>();
         sideMedium.Add("Ammonia");
         sideMedium.Add("Ethylene Glycol");
         sideMedium.Add("Propylene Glycol");
         sideMedium.Add("Stream");
         sideMedium.Add("Water");
         sideMedium.Add("Other");

         Temperaturelist = new List<string>();
         Temperaturelist.Add("°C");
         Temperaturelist.Add("℉");

         driveTypelist = new List<string>();
         driveTypelist.Add("Belt");
         driveTypelist.Add("Direct");

         DesignCondensingPressureunit = new List<string>();
         DesignCondensingPressureunit.Add("PSIA");
         DesignCondensingPressureunit.Add("PSIG");
         DesignCondensingPressureunit.Add("Pa");
         DesignCondensingPressureunit.Add("kPa");
         DesignCondensingPressureunit.Add("ATM");
         DesignCondensingPressureunit.Add("Torr");
         DesignCondensingPressureunit.Add("in-Hg");
         DesignCondensingPressureunit.Add("Bar");
         DesignCondensingPressureunit.Add("mBar");
         DesignCondensingPressureunit.Add("mm-hg");
         DesignCondensingPressureunit.Add("mm-H₂O");
         DesignCondensingPressureunit.Add("in-H₂O");

         DesignValuelist = new List<string>();
         DesignValuelist.Add("ft³");
         DesignValuelist.Add("m³");
         DesignValuelist.Add("cm³");
         DesignValuelist.Add("in³");

         HeatTransferCapacitylist = new List<string>();
         HeatTransferCapacitylist.Add("BTU");
         HeatTransferCapacitylist.Add("J");
         HeatTransferCapacitylist.Add("W");
         HeatTransferCapacitylist.Add("KW");
         HeatTransferCapacitylist.Add("kWh");

         HeatTransferCapacitylist1 = new List<string>();
         HeatTransferCapacitylist1.Add("BTU");
         HeatTransferCapacitylist1.Add("J");
         HeatTransferCapacitylist1.Add("W");
         HeatTransferCapacitylist1.Add("KW");
         HeatTransferCapacitylist1.Add("kWh");
         HeatTransferCapacitylist1.Add("mmBTU");

         HeatTransferArealist = new List<string>();
         HeatTransferArealist.Add("in²");
         HeatTransferArealist.Add("ft²");
         HeatTransferArealist.Add("yd²");
         HeatTransferArealist.Add("mm²");
         HeatTransferArealist.Add("cm²");
         HeatTransferArealist.Add("m²");

         TubeOdlist = new List<string>();
         TubeOdlist.Add("in");
         TubeOdlist.Add("ft");
         TubeOdlist.Add("yd");
         TubeOdlist.Add("mm");
         TubeOdlist.Add("cm");
         TubeOdlist.Add("m");

         FinMaterialList = new List<string>();
         FinMaterialList.Add("Aluminium");
         FinMaterialList.Add("Carbon Steel");
         FinMaterialList.Add("Stainless Steel");
         FinMaterialList.Add("Other");

         GetData();
         BindData();
      }
      #region functions
#if false // left out: PSIHeatExchanger.BindData.cs holds the built BindData
      public void BindData()
      {
         SfComboHeatExchanger_refrigerantMassUnit.DataSource = refrigerateMassUnitunitlist;
         SfComboHeatExchanger_motorType.DataSource = MotorTypelist;
         SfComboHeatExchanger_heatType.DataSource = HeatTypeList;
         SfComboHeatExchanger_heatArea.DataSource = HeatAreaList;

         SfComboHeatExchanger_testType.DataSource = testTypeList;
         SfComboHeatExchanger_FanRotDirection.DataSource = FanRotDirectionlist;
         SfComboHeatExchanger_voltageUnit.DataSource = Voltageunitlist;
         SfComboHeatExchanger_typeEvaporator.DataSource = typelist;

         SfComboHeatExchanger_maxWorkingPressureUnit.DataSource = MaxWorkingPressureunit;
         SfComboHeatExchanger_designSuctionPressureUnit.DataSource = MaxWorkingPressureunit;
         SfComboHeatExchanger_refrigerantholdingcapacityUnit.DataSource = RefCapacityunitlist;
         SfComboHeatExchanger_ConnectionType.DataSource = Connectionlist;

         SfComboHeatExchanger_tubematerial.DataSource = Tubemateriallist;
         SfComboHeatExchanger_sidemedium.DataSource = sideMedium;
         SfComboHeatExchanger_temperature.DataSource = Temperaturelist;
         SfComboHeatExchanger_unit.DataSource = driveTypelist;

         SfComboHeatExchanger_designCondensingPressureUnit.DataSource = DesignCondensingPressureunit;
         SfComboHeatExchanger_designValueCapacityUnit.DataSource = DesignValuelist;
         SfComboHeatExchanger_heatTransferCapacityUnit.DataSource = HeatTransferCapacitylist;
         SfComboHeatExchanger_heatTransferCapacityUnitPlaced.DataSource = HeatTransferCapacitylist1;

         SfComboHeatExchanger_heatTransferAreaUnit.DataSource = HeatTransferArealist;
         SfComboHeatExchanger_unitTubeOutDiameter.DataSource = TubeOdlist;
         SfComboHeatExchanger_unitTubeLength.DataSource = TubeOdlist;
         SfHeatExchanger_TubeInRefDesigValueCap.DataSource = DesignValuelist;

         SfComboHeatExchanger_finmaterial.DataSource = FinMaterialList;
         SfComboHeatExchanger_FinThicknessUnit.DataSource = TubeOdlist;
      }
#endif
#if false // left out: PSIHeatExchanger.GetData.cs holds the built GetData
      public async void GetData()
      {
         List<PSIEquipment> lst_pSIEquipment_Tag = new List<PSIEquipment>();
         DatabaseClass_Res Obj_Res = new DatabaseClass_Res();
         string Query = "Select * From [StringDocument] WHERE type='PSIHeatExchanger' and doc.s_hx_equipment='" + (Equipment ?? "").Replace("'", "''") + "' ";
         var url = Settings.API_URL + Query;
         var client = new RestClient(url);
         client.Timeout = 60000;
         var request = new RestRequest(Method.GET);
         request.AddHeader("cache-control", "no-cache");
         string token = await SecureStorage.GetAsync("token");
         request.AddHeader(Settings.HeaderKeyParameter, Settings.HeaderValueParameter);
         request.AddParameter("token", token, ParameterType.HttpHeader);
         IRestResponse response = client.Execute(request);
         if (response.StatusCode != System.Net.HttpStatusCode.OK)
         {
            DependencyService.Get<CrudInterface>().show_custom_message("Warning!", Settings.DataError, "Ok", "");
            await Navigation.PopAsync();
            DependencyService.Get<CrudInterface>().HideLoader();
            return;
         }
         var content = response.Content;
         JsonClass_Res Obj_Json_Res = JsonConvert.DeserializeObject<JsonClass_Res>(content);
         if (Obj_Json_Res.Status == Settings.Failure)
         {
            DependencyService.Get<CrudInterface>().show_custom_message("Warning!", Settings.NoDataAvailablity, "Ok", "");
            await Navigation.PopAsync();
            DependencyService.Get<CrudInterface>().HideLoader();
            return;
         }

         foreach (var item in Obj_Json_Res.Records)
         {
            PSIEquipment obj_PSIEquipment = new PSIEquipment();
            obj_PSIEquipment.key = item["id"].ToString();
            obj_PSIEquipment.DocId = item["docId"].ToString();
            obj_PSIEquipment.CustomerId = item["customerId"].ToString();
            obj_PSIEquipment.SiteId = item["siteId"].ToString();
            obj_PSIEquipment.Type = item["type"].ToString();

            PSIHeatExchanger obj_PAHU = JsonConvert.DeserializeObject<PSIHeatExchanger>(item["doc"].ToString());
            obj_PSIEquipment.PSIHeatExchanger = obj_PAHU;
            obj_PSIEquipment.Site = item["site"].ToString();
            obj_PSIEquipment.Customer = item["cx1"].ToString();
            obj_PSIEquipment.EquipmentTag = item["s_hx_equipment"].ToString();
            obj_PSIEquipment.Manufacturer = item["s_hx_mf"].ToString();
            obj_PSIEquipment.Model = item["s_hx_mod"].ToString();
            lst_pSIEquipment_Tag.Add(obj_PSIEquipment);
         }
         try
         {
            if (lst_pSIEquipment_Tag.Count > 0)
            {
               lblSite.Text = lst_pSIEquipment_Tag[0].Site;
               lblCompany.Text = lst_pSIEquipment_Tag[0].Customer;
               lblEquipment.Text = lst_pSIEquipment_Tag[0].EquipmentTag;
               lblMake.Text = lst_pSIEquipment_Tag[0].Manufacturer;
               lblModel.Text = lst_pSIEquipment_Tag[0].Model;
               lblHeatExchanger_pAndid.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.pAndid;

               SfEntryHeatExchanger_equipmentTag.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.equipmentTag;
               SfComboHeatExchanger_manufacturer.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.manufacturer;
               SfEntryHeatExchanger_model.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.model;
               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigerantMassUnit != "")
                  SfComboHeatExchanger_refrigerantMassUnit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigerantMassUnit;

               SfEntryHeatExchanger_circuits.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.circuits;
               SfEntryHeatExchanger_operatingWeight.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.operatingWeight;
               SfEntryHeatExchanger_shippingWeight.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.shippingWeight;
               SfEntryHeatExchanger_PowerVoltage.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.powerVoltage;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.motorType != "")
                  SfComboHeatExchanger_motorType.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.motorType;

               SfEntryHeatExchanger_sideReference.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.sideReference;

               SfEntryHeatExchanger_flow.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.flow;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.heatType != "")
                  SfComboHeatExchanger_heatType.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.heatType;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.heatArea != "")
                  SfComboHeatExchanger_heatArea.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.heatArea;

               SfEntryHeatExchanger_surfaceArea.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigerateMassflowCoil;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.testType != "")
                  SfComboHeatExchanger_testType.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.testType;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.FanRotDirection != "")
                  SfComboHeatExchanger_FanRotDirection.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.FanRotDirection;

               SfEntryHeatExchanger_designTemperature.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.designTemperature;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.voltageUnit != "")
                  SfComboHeatExchanger_voltageUnit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.voltageUnit;

               SfEntryHeatExchanger_refrigerant.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigerant;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.typeEvaporator != "")
                  SfComboHeatExchanger_typeEvaporator.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.typeEvaporator;

               SfEntryHeatExchanger_permisssibleWorkingPressure.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.permisssibleWorkingPressure;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.maxWorkingPressureUnit != "")
                  SfComboHeatExchanger_maxWorkingPressureUnit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.maxWorkingPressureUnit;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.designSuctionPressureUnit != "")
                  SfComboHeatExchanger_designSuctionPressureUnit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.designSuctionPressureUnit;

               SfEntryHeatExchanger_refrigerantholdingcapacity.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigerantholdingcapacity;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigerantholdingcapacityUnit != "")
                  SfComboHeatExchanger_refrigerantholdingcapacityUnit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigerantholdingcapacityUnit;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.ConnectionType != "")
                  SfComboHeatExchanger_ConnectionType.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.ConnectionType;

               SfEntryHeatExchanger_ConnectiondiaInlet.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.ConnectiondiaInlet;

               SfEntryHeatExchanger_ConnectiondiaOut.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.ConnectiondiaOut;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.tubematerial != "")
                  SfComboHeatExchanger_tubematerial.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.tubematerial;

               SfEntryHeatExchanger_sideFluidName.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.sideFluidName;

               SfEntryHeatExchanger_flowRate.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.flowRate;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.sideMedium != "")
                  SfComboHeatExchanger_sidemedium.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.sideMedium;

               SfEntryHeatExchanger_inletTemperature.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.inletTemperature;

               SfEntryHeatExchanger_outletTemperature.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.outletTemperature;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.temperature != "")
                  SfComboHeatExchanger_temperature.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.temperature;

               SfEntryHeatExchanger_refrigerantReference.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigerantReference;

               SfEntryHeatExchanger_refrigOutletTemprature.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigOutletTemprature;

               SfEntryHeatExchanger_exitTemperature.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.exitTemperature;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.unit != "")
                  SfComboHeatExchanger_unit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.unit;

               SfEntryHeatExchanger_driveRatio.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.driveRatio;

               SfEntryHeatExchanger_powerKw.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.powerKw;

               SfEntryHeatExchanger_suctiontemperature.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.suctiontemperature;

               SfEntryHeatExchanger_nozzleProjection.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.nozzleProjection;

               SfEntryHeatExchanger_liquidLineOdIn.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.liquidLineOdIn;

               SfEntryHeatExchanger_suctionLinelDin.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.suctionLinelDin;

               SfEntryHeatExchanger_unitSource.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.unitSource;

               SfEntryHeatExchanger_VolumeFlowRate.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.VolumeFlowRate;

               SfEntryHeatExchanger_standardVolumeFlowRate.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.standardVolumeFlowRate;

               SfEntryHeatExchanger_mass.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.mass;

               SfEntryHeatExchanger_standardMassFlowRate.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.standardMassFlowRate;

               SfEntryHeatExchanger_DischargePressureUnit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.DischargePressureUnit;

               SfEntryHeatExchanger_Length.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.Length;

               SfEntryHeatExchanger_Width.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.Width;

               SfEntryHeatExchanger_Height.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.Height;

               SfEntryHeatExchanger_powerFactor.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.powerFactor;

               SfEntryHeatExchanger_annualHours.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.annualHours;

               SfEntryHeatExchanger_electricityCost.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.electricityCost;

               SfEntryHeatExchanger_DischargePressure.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.DischargePressure;

               SfEntryHeatExchanger_suctionPressure.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.suctionPressure;

               SfEntryHeatExchanger_noOfFins.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.noOfFins;

               SfEntryHeatExchanger_condenser.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.condenser;

               SfEntryHeatExchanger_trapLocation.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.trapLocation;

               SfEntryHeatExchanger_suctionReference.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.suctionReference;

               SfEntryHeatExchanger_tubeInRefVol.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.tubeInRefVol;

               SfEntryHeatExchanger_tubeOutRefVol.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.tubeOutRefVol;

               SfEntryHeatExchanger_noOfPasses.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.noOfPasses;

               SfEntryHeatExchanger_exitRefrigerantPressure.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.exitRefrigerantPressure;

               SfEntryHeatExchanger_refrigPressureDrop.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigPressureDrop;

               SfEntryHeatExchanger_refrigInletEnthalpy.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.refrigInletEnthalpy;

               SfEntryHeatExchanger_EntryHeatExchanger_standard_refrig_props_AtRefrigInletTemprature.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.standardRefrigPropsAtRefrigInletTemprature;

               SfEntryHeatExchanger_standardRefrigPropsAtRefrigInletTemprat.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.standardRefrigPropsAtRefrigInletTemprat;

               SfEntryHeatExchanger_tubeOutDiameter.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.tubeOutDiameter;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.unitTubeOutDiameter != "")
                  SfComboHeatExchanger_unitTubeOutDiameter.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.unitTubeOutDiameter;

               SfEntryHeatExchanger_tubeLength.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.tubeLength;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.unitTubeLength != "")
                  SfComboHeatExchanger_unitTubeLength.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.unitTubeLength;

               SfEntryHeatExchanger_standardRefrigPropAtExitTemprat.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.standardRefrigPropAtExitTemprat;

               SfEntryHeatExchanger_tubeInRefDesigValueCap.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.tubeInRefDesigValueCap;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.hx_unit_tubeInRefDesigValueCap != "")
                  SfHeatExchanger_TubeInRefDesigValueCap.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.hx_unit_tubeInRefDesigValueCap;

               SfEntryHeatExchanger_tubeOutRefDesignValCap.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.tubeOutRefDesignValCap;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.hx_unit_tubeOutRefDesignValCap != "")
                  SfComboHeatExchanger_designValueCapacityUnit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.hx_unit_tubeOutRefDesignValCap;

               SfEntryHeatExchanger_heatTransferCapacity.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.heatTransferCapacity;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.heat_exchange_standard_capacity_unit != "")
                  SfComboHeatExchanger_heatTransferCapacityUnit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.heat_exchange_standard_capacity_unit;

               SfEntryHeatExchanger_heatTransferCapacityPlaced.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.heatTransferCapacityPlaced;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.hx_unit_heatTransferCapacityPlaced != "")
                  SfComboHeatExchanger_heatTransferCapacityUnitPlaced.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.hx_unit_heatTransferCapacityPlaced;

               SfEntryHeatExchanger_heatTransferAreaOut.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.heatTransferAreaOut;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.heatTransferArea != "")
                  SfComboHeatExchanger_heatTransferAreaUnit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.heatTransferArea;

               SfEntryHeatExchanger_finThickness.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.finThickness;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.unitFinThickness != "")
                  SfComboHeatExchanger_FinThicknessUnit.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.unitFinThickness;

               SfEntryHeatExchanger_finPitch.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.finPitch;

               if (lst_pSIEquipment_Tag[0].PSIHeatExchanger.finMaterial != "")
                  SfComboHeatExchanger_finmaterial.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.finMaterial;

               SfEntryHeatExchanger_noOfTubes.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.noOfTubes;

               SfEntryHeatExchanger_floatLength.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.floatLength;

               SfEntryHeatExchanger_openingLength.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.openingLength;

               SfEntryHeatExchanger_totalLength.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.totalLength;

               SfEntryHeatExchanger_ExpansionDeviceDetails.Text = lst_pSIEquipment_Tag[0].PSIHeatExchanger.ExpansionDeviceDetails;
            }
         }
         catch (Exception ex)
         {
            DependencyService.Get<CrudInterface>().show_custom_message("Warning!", Settings.DataError, "Ok", "");
            await Navigation.PopAsync();
            string message = ex.Message;
         }
         HeatExchanger_Grid.IsVisible = false;
         DependencyService.Get<CrudInterface>().HideLoader();
      }
#endif
      #endregion
      #region event
#if false // left out: the AcuVim edit screen's handlers (no view of this page wires them; PickerLoop's popup page ZalmeDex.Xamarin_Material_Design.Screens.Utilities.PickerLoop exists nowhere)
      async void imgHeatExchanger_close_Tapped(object sender, EventArgs e)
      {
         await Navigation.PopAsync();
      }

      async void imgHeatExchanger_Cancle_Tapped(object sender, EventArgs e)
      {
         await Navigation.PopAsync();
      }

      void lblHeatExchanger_pAndid_Tapped(object sender, EventArgs e)
      {
         PickerLoop();
      }
      void PickerLoop()
      {
         DependencyService.Get<PopUpInterface>().PopUpPlaceHolder = "Select P&ID #";
         if (!string.IsNullOrEmpty(pandID_Id))
         {
            DependencyService.Get<PopUpInterface>().selectedIndex = lst_lstPAndId_id.IndexOf(lst_lstPAndId_id.Where(x => x[0] == pandID_Id).FirstOrDefault());
         }
         DependencyService.Get<PopUpInterface>().PopUpList = lst_lstPAndId_pandId.Select(p => p[0]).ToList();
         DependencyService.Get<PopUpInterface>().PopUpSelected = async (string action) =>
         {
            if (!string.IsNullOrEmpty(action))
            {
               lblHeatExchanger_pAndid.Text = action;
               pandID_Id = lst_lstPAndId_id[DependencyService.Get<PopUpInterface>().selectedIndex][0];
            }
         };
         var test = new ZalmeDex.Xamarin_Material_Design.Screens.Utilities.PickerLoop();
         Navigation.PushPopupAsync(test);
      }
#endif
      #endregion
   }
}
