/*
 * Builds the whole MainTab window in code. A tab control fills the window above a bottom pane,
 * with tabs for the main frame, three chassis, three measurement pages, a power source and four
 * modules. Each Build method creates its tab through AddTab and fills it with the Add and New
 * helpers, which create controls, attach the window's event handlers and return every control
 * through out parameters into the matching internal field. Place stacks the children of any Grid
 * into new Auto rows in call order, so call order decides layout. RegisterControlNames and
 * HideSlots walk the fields by reflection, so they run only after every tab exists.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using D3 = Microsoft.Research.DynamicDataDisplay;

namespace SelneTra
{
    public partial class MainTab : Window
    {
        #region TABS
        /// <summary>
        /// The one tab control below the menu-less root; every AddTab call appends to it, so the
        /// order of the Build calls in InitializeComponent is the tab order users see.
        /// </summary>
        internal TabControl MainTabControl;
        /// <summary>
        /// Twelve tabs, created in this order: Main Frame, the three chassis tabs, the three
        /// measurement tabs, the power source tab and the four module tabs. At start-up HideSlots
        /// collapses the chassis and module tabs; the other five stay visible.
        /// </summary>
        internal TabItem tabMainFrame, wTabChassis1, wTabChassis2, wTabChassis3, tabMeasData1, tabMeasData2, tabMeasData3,
            acPowerSource, tabModule1, tabModule2, tabModule3, tabModule4;
        /// <summary>
        /// Each holds the "Topic Help" item that AddHelpMenu returns, not the Help header. The main
        /// frame's topic item is not kept in a field, so RegisterControlNames never gives it a
        /// Name.
        /// </summary>
        internal MenuItem chassisHelp1, chassisHelp2, chassisHelp3, moduleHelp1, moduleHelp2, moduleHelp3, moduleHelp4;
        #endregion TABS

        #region MAIN_FRAME
        /// <summary>
        /// grdModule1 takes its front-panel buttons straight into its own rows. In slots 2 to 4
        /// they go into the nested functionControl grid, which sits one row below the coupled-phase
        /// label. Slot 4 has no such label. HideSlots hides grdModule1 to grdModule4 at start-up.
        /// </summary>
        internal Grid grdModule1, grdModule2, grdModule3, grdModule4, functionControl2, functionControl3, functionControl4;
        /// <summary>
        /// The UniformGrid readouts from AddModuleDisplay; each sits in row 0 of the grdModule with
        /// the same digit, and HideSlots hides all four.
        /// </summary>
        internal UniformGrid grdDisplayS1, grdDisplayS2, grdDisplayS3, grdDisplayS4;
        /// <summary>
        /// Trailing digits give the main-frame slot. coupledPhase1 to coupledPhase3 are empty
        /// labels placed directly under slots 1 to 3's readouts, with no content set here.
        /// </summary>
        internal Label lblModelS1, lblModelS2, lblModelS3, lblModelS4, lblVAS1, lblVAS2, lblVAS3, lblVAS4,
            lblPowerS1, lblPowerS2, lblPowerS3, lblPowerS4, lblModeS1, lblModeS2, lblModeS3, lblModeS4,
            lblREMs1, lblREMs2, lblREMs3, lblREMs4, coupledPhase1, coupledPhase2, coupledPhase3;
        /// <summary>
        /// Voltage and current boxes are plain text boxes. The VA and power boxes come from
        /// NewPowerBox and carry the txtPowerS key and double-click handlers.
        /// </summary>
        internal TextBox txtVoltS1, txtVoltS2, txtVoltS3, txtVoltS4, txtCurrS1, txtCurrS2, txtCurrS3, txtCurrS4,
            txtVAS1, txtVAS2, txtVAS3, txtVAS4, txtPowerS1, txtPowerS2, txtPowerS3, txtPowerS4;
        /// <summary>
        /// Buttons of one kind share a single Click handler across all four slots; btnMODE1 to
        /// btnMODE4, for example, all raise btnMODE_Click. Renaming one of these fields therefore
        /// changes the Name that handler receives from its sender.
        /// </summary>
        internal Button btnMODE1, btnMODE2, btnMODE3, btnMODE4, btnPreset1, btnPreset2, btnPreset3, btnPreset4,
            btnLOAD1, btnLOAD2, btnLOAD3, btnLOAD4, btnLimit1, btnLimit2, btnLimit3, btnLimit4,
            btnLEVEL1, btnLEVEL2, btnLEVEL3, btnLEVEL4, btnLoadSettings1, btnLoadSettings2, btnLoadSettings3, btnLoadSettings4,
            btnIncrement1, btnIncrement2, btnIncrement3, btnIncrement4, btnSense1, btnSense2, btnSense3, btnSense4,
            btnDecrement1, btnDecrement2, btnDecrement3, btnDecrement4;
        /// <summary>
        /// Gray-outlined 12 by 12 ellipses from NewLed with no fill set here. In each slot's
        /// control column, ledLVL follows LEVEL and ledSense follows SENSE.
        /// </summary>
        internal Ellipse ledLVL1, ledLVL2, ledLVL3, ledLVL4, ledSense1, ledSense2, ledSense3, ledSense4;
        #endregion MAIN_FRAME

        #region CHASSIS
        /// <summary>
        /// gridChassis1 nests extra grids for the second and third phase's voltage, current and
        /// power figures. gridChassis2 and gridChassis3 have no sub-grids and show one set of
        /// figures each.
        /// </summary>
        internal Grid gridChassis1, gridChassis2, gridChassis3, xUnitNumTwoV2, yUnitNumThreeV3, xUitNumTwoI2, yUnitNumThreeI3,
            xUnitNumTwoP2, yUnitNumThreeP3;
        /// <summary>
        /// The phase labels and the x/y-prefixed labels exist only on chassis 1. The mode, remote,
        /// VA, watt and model labels exist once per chassis, with the digit or suffix naming it.
        /// </summary>
        internal Label wLblPhs1, wLblPhs2, wLblPhs3, wLblModeS1, wLblModeS2, wLblModeS3, wLblREMs1, wLblREMs2, wLblREMs3,
            xLblModeTwoV2, xLblREMTwoI2, yLblModeThreeV3, ylblREMThreeI3, wLblVa1, wLblVa2, wLblVa3,
            wLblWatt, wLblWatt2, wLblWatt3, wLblVaP2, xLblVaWattsP2, wLblVaP3, yLblVaWattsP3,
            wChassisModel1, wChassisModel2, wChassisModel3;
        /// <summary>
        /// VA and power boxes in this list (wTxtVAS, wTxtPowerS, wTxtVAP2, wTxtVAP3, xTxtPowerS1,
        /// yTxtPowerP1) are power boxes with the txtPowerS handlers; the voltage and current boxes
        /// are plain. xTxtPowerS1 and yTxtPowerP1 sit in chassis 1's phase 2 and phase 3 power
        /// sub-grids.
        /// </summary>
        internal TextBox wTxtVoltS1, wTxtVoltS2, wTxtVoltS3, xTxtVoltTwoV2, yTxtVoltThreeV3, wTxtCurrS1, wTxtCurrS2, wTxtCurrS3,
            xTxtCurrI2, ytxtCurrThreeI3, wTxtVAS1, wTxtVAS2, wTxtVAS3, wTxtPowerS1, wTxtPowerS2, wTxtPowerS3,
            wTxtVAP2, xTxtPowerS1, wTxtVAP3, yTxtPowerP1;
        /// <summary>
        /// Only chassis 1 keeps wbtnConfig1, wbtnSStop1 and wbtnLEVELxx. Chassis 2 and 3 send those
        /// outputs of AddChassisControls to a local, so those buttons get no field and no Name. The
        /// SHORT, OPP, OCP and DYN buttons and the trailing START/STOP are not stored for any
        /// chassis.
        /// </summary>
        internal Button wbtnMODE1, wbtnMODE2, wbtnMODE3, wbtnConfig1, wbtnPreset1, wbtnPreset2, wbtnPreset3, wbtnSStop1,
            wbtnLOAD1, wbtnLOAD2, wbtnLOAD3, wbtnLEVELxx, wbtnLimit1, wbtnLimit2, wbtnLimit3,
            wbtnLEVEL1, wbtnLEVEL2, wbtnLEVEL3, wbtnLoadSetting1, wbtnLoadSetting2, wbtnLoadSetting3,
            wbtnIncremecnt1, wbtnIncremecnt2, wbtnIncremecnt3, wbtnSense1, wbtnSense2, wbtnSense3,
            wbtnDecrement1, wbtnDecrement2, wbtnDecrement3, sWriteReadCommands1, sWriteReadCommands2, sWriteReadCommands3;
        /// <summary>
        /// wledRng receives AddChassisControls' rangeLed, the LED placed right after SENSE; wledLVL
        /// is the one after the second LEVEL button.
        /// </summary>
        internal Ellipse wledLVL1, wledLVL2, wledLVL3, wledRng1, wledRng2, wledRng3;
        /// <summary>
        /// One editable command-line combo per chassis. Each one is followed in its grid by a Send
        /// button (sWriteReadCommands) and a TextBlock (stxtBlockReceive) from the same
        /// AddCommandLine call.
        /// </summary>
        internal ComboBox scomboCmdLine1, scomboCmdLine2, scomboCmdLine3;
        internal TextBlock stxtBlockReceive1, stxtBlockReceive2, stxtBlockReceive3;
        #endregion CHASSIS

        #region MEASUREMENT_1
        /// <summary>
        /// Measurement 1 fields carry an o prefix. Each ochartDisplay grid holds its plotter in row
        /// 0, then the S, D?A and D?B log rows in rows 1 to 3. HideSlots hides every chart grid and
        /// every log row at start-up.
        /// </summary>
        internal Grid ochartDisplay1, ochartDisplay2, ochartDisplay3, ochartDisplay4,
            odataLogGridS1, odataLogGridS2, odataLogGridS3, odataLogGridS4,
            odataLogGridD1A, odataLogGridD2A, odataLogGridD3A, odataLogGridD4A,
            odataLogGridD1B, odataLogGridD2B, odataLogGridD3B, odataLogGridD4B;
        /// <summary>
        /// Each plotter owns its date axis, header and axis titles as plotter children; none of
        /// them takes a row of the chart grid.
        /// </summary>
        internal D3.ChartPlotter oplotter1, oplotter2, oplotter3, oplotter4;
        internal D3.Charts.HorizontalDateTimeAxis odateAxis1, odateAxis2, odateAxis3, odateAxis4;
        internal D3.Header oheaderTitile1, oheaderTitile2, oheaderTitile3, oheaderTitile4;
        /// <summary>
        /// Four vertical titles per chart, added to the plotter in the order power, VA, current,
        /// voltage, with no text set here.
        /// </summary>
        internal D3.VerticalAxisTitle opowerLegend1, opowerLegend2, opowerLegend3, opowerLegend4,
            ovaLegend1, ovaLegend2, ovaLegend3, ovaLegend4, ocurrentLegend1, ocurrentLegend2, ocurrentLegend3, ocurrentLegend4,
            ovoltageLegend1, ovoltageLegend2, ovoltageLegend3, ovoltageLegend4;
        internal D3.HorizontalAxisTitle ohAxisContent1, ohAxisContent2, ohAxisContent3, ohAxisContent4;
        /// <summary>
        /// Every Log check box raises logDataToFile_Click. The S row's box has no letter after its
        /// digit, and the A and B rows' boxes end in A or B.
        /// </summary>
        internal CheckBox ochkLogDataFile1, ochkLogDataFile2, ochkLogDataFile3, ochkLogDataFile4,
            ochkLogDataFile1A, ochkLogDataFile2A, ochkLogDataFile3A, ochkLogDataFile4A,
            ochkLogDataFile1B, ochkLogDataFile2B, ochkLogDataFile3B, ochkLogDataFile4B;
        /// <summary>
        /// Interval and path boxes share txtCurrSet_PreviewKeyDown and
        /// txtSimPsCurrClear_PreviewMouseDoubleClick with the power source current entry boxes.
        /// </summary>
        internal TextBox otxtInterval1, otxtInterval2, otxtInterval3, otxtInterval4,
            otxtInterval1A, otxtInterval2A, otxtInterval3A, otxtInterval4A,
            otxtInterval1B, otxtInterval2B, otxtInterval3B, otxtInterval4B,
            otxtPathFileName1, otxtPathFileName2, otxtPathFileName3, otxtPathFileName4,
            otxtPathFileName1A, otxtPathFileName2A, otxtPathFileName3A, otxtPathFileName4A,
            otxtPathFileName1B, otxtPathFileName2B, otxtPathFileName3B, otxtPathFileName4B;
        /// <summary>
        /// Colour combos exist on every row and raise ComboSelectColor_SelectionChanged.
        /// Toggle-channel combos exist only on A and B rows and raise
        /// ComboToggleChan_DropDownClosed.
        /// </summary>
        internal ComboBox ocomboChartColor1, ocomboChartColor2, ocomboChartColor3, ocomboChartColor4,
            ocomboChartColor1A, ocomboChartColor2A, ocomboChartColor3A, ocomboChartColor4A,
            ocomboChartColor1B, ocomboChartColor2B, ocomboChartColor3B, ocomboChartColor4B,
            ocomboToggleChan1A, ocomboToggleChan2A, ocomboToggleChan3A, ocomboToggleChan4A,
            ocomboToggleChan1B, ocomboToggleChan2B, ocomboToggleChan3B, ocomboToggleChan4B;
        /// <summary>
        /// Every "..." button raises dataFileBrowse_Click; one per log row, twelve per measurement
        /// tab.
        /// </summary>
        internal Button obtnFileOpen1, obtnFileOpen2, obtnFileOpen3, obtnFileOpen4,
            obtnFileOpen1A, obtnFileOpen2A, obtnFileOpen3A, obtnFileOpen4A,
            obtnFileOpen1B, obtnFileOpen2B, obtnFileOpen3B, obtnFileOpen4B;
        #endregion MEASUREMENT_1

        #region MEASUREMENT_2
        /// <summary>
        /// Measurement 2 repeats measurement 1 with a t prefix, built by the same helpers in the
        /// same order and hidden by the same HideSlots prefixes.
        /// </summary>
        internal Grid tchartDisplay1, tchartDisplay2, tchartDisplay3, tchartDisplay4,
            tdataLogGridS1, tdataLogGridS2, tdataLogGridS3, tdataLogGridS4,
            tdataLogGridD1A, tdataLogGridD2A, tdataLogGridD3A, tdataLogGridD4A,
            tdataLogGridD1B, tdataLogGridD2B, tdataLogGridD3B, tdataLogGridD4B;
        internal D3.ChartPlotter tplotter1, tplotter2, tplotter3, tplotter4;
        internal D3.Charts.HorizontalDateTimeAxis tdateAxis1, tdateAxis2, tdateAxis3, tdateAxis4;
        internal D3.Header theaderTitile1, theaderTitile2, theaderTitile3, theaderTitile4;
        internal D3.VerticalAxisTitle tpowerLegend1, tpowerLegend2, tpowerLegend3, tpowerLegend4,
            tvaLegend1, tvaLegend2, tvaLegend3, tvaLegend4, tcurrentLegend1, tcurrentLegend2, tcurrentLegend3, tcurrentLegend4,
            tvoltageLegend1, tvoltageLegend2, tvoltageLegend3, tvoltageLegend4;
        internal D3.HorizontalAxisTitle thAxisContent1, thAxisContent2, thAxisContent3, thAxisContent4;
        internal CheckBox tchkLogDataFile1, tchkLogDataFile2, tchkLogDataFile3, tchkLogDataFile4,
            tchkLogDataFile1A, tchkLogDataFile2A, tchkLogDataFile3A, tchkLogDataFile4A,
            tchkLogDataFile1B, tchkLogDataFile2B, tchkLogDataFile3B, tchkLogDataFile4B;
        internal TextBox ttxtInterval1, ttxtInterval2, ttxtInterval3, ttxtInterval4,
            ttxtInterval1A, ttxtInterval2A, ttxtInterval3A, ttxtInterval4A,
            ttxtInterval1B, ttxtInterval2B, ttxtInterval3B, ttxtInterval4B,
            ttxtPathFileName1, ttxtPathFileName2, ttxtPathFileName3, ttxtPathFileName4,
            ttxtPathFileName1A, ttxtPathFileName2A, ttxtPathFileName3A, ttxtPathFileName4A,
            ttxtPathFileName1B, ttxtPathFileName2B, ttxtPathFileName3B, ttxtPathFileName4B;
        internal ComboBox tcomboChartColor1, tcomboChartColor2, tcomboChartColor3, tcomboChartColor4,
            tcomboChartColor1A, tcomboChartColor2A, tcomboChartColor3A, tcomboChartColor4A,
            tcomboChartColor1B, tcomboChartColor2B, tcomboChartColor3B, tcomboChartColor4B,
            tcomboToggleChan1A, tcomboToggleChan2A, tcomboToggleChan3A, tcomboToggleChan4A,
            tcomboToggleChan1B, tcomboToggleChan2B, tcomboToggleChan3B, tcomboToggleChan4B;
        internal Button tbtnFileOpen1, tbtnFileOpen2, tbtnFileOpen3, tbtnFileOpen4,
            tbtnFileOpen1A, tbtnFileOpen2A, tbtnFileOpen3A, tbtnFileOpen4A,
            tbtnFileOpen1B, tbtnFileOpen2B, tbtnFileOpen3B, tbtnFileOpen4B;
        #endregion MEASUREMENT_2

        #region MEASUREMENT_3
        /// <summary>
        /// Measurement 3 has no prefix and nests its charts two grids deep, body then measMainGrid
        /// then measSecGrid. HideSlots hides the charts and log rows but neither measMainGrid nor
        /// measSecGrid, whose names match none of its prefixes.
        /// </summary>
        internal Grid measMainGrid, measSecGrid, chartDisplay1, chartDisplay2, chartDisplay3, chartDisplay4,
            dataLogGridS1, dataLogGridS2, dataLogGridS3, dataLogGridS4,
            dataLogGridD1A, dataLogGridD2A, dataLogGridD3A, dataLogGridD4A,
            dataLogGridD1B, dataLogGridD2B, dataLogGridD3B, dataLogGridD4B;
        /// <summary>
        /// Same per-chart parts as the o and t sets; these plotters live inside measSecGrid rather
        /// than directly in the tab's WrapPanel.
        /// </summary>
        internal D3.ChartPlotter plotter1, plotter2, plotter3, plotter4;
        internal D3.Charts.HorizontalDateTimeAxis dateAxis1, dateAxis2, dateAxis3, dateAxis4;
        internal D3.Header headerTitile1, headerTitile2, headerTitile3, headerTitile4;
        internal D3.VerticalAxisTitle powerLegend1, powerLegend2, powerLegend3, powerLegend4,
            vaLegend1, vaLegend2, vaLegend3, vaLegend4, currentLegend1, currentLegend2, currentLegend3, currentLegend4,
            voltageLegend1, voltageLegend2, voltageLegend3, voltageLegend4;
        internal D3.HorizontalAxisTitle hAxisContent1, hAxisContent2, hAxisContent3, hAxisContent4;
        internal CheckBox chkLogDataFile1, chkLogDataFile2, chkLogDataFile3, chkLogDataFile4,
            chkLogDataFile1A, chkLogDataFile2A, chkLogDataFile3A, chkLogDataFile4A,
            chkLogDataFile1B, chkLogDataFile2B, chkLogDataFile3B, chkLogDataFile4B;
        internal TextBox txtInterval1, txtInterval2, txtInterval3, txtInterval4,
            txtInterval1A, txtInterval2A, txtInterval3A, txtInterval4A,
            txtInterval1B, txtInterval2B, txtInterval3B, txtInterval4B,
            txtPathFileName1, txtPathFileName2, txtPathFileName3, txtPathFileName4,
            txtPathFileName1A, txtPathFileName2A, txtPathFileName3A, txtPathFileName4A,
            txtPathFileName1B, txtPathFileName2B, txtPathFileName3B, txtPathFileName4B;
        internal ComboBox comboChartColor1, comboChartColor2, comboChartColor3, comboChartColor4,
            comboChartColor1A, comboChartColor2A, comboChartColor3A, comboChartColor4A,
            comboChartColor1B, comboChartColor2B, comboChartColor3B, comboChartColor4B,
            comboToggleChan1A, comboToggleChan2A, comboToggleChan3A, comboToggleChan4A,
            comboToggleChan1B, comboToggleChan2B, comboToggleChan3B, comboToggleChan4B;
        internal Button btnFileOpen1, btnFileOpen2, btnFileOpen3, btnFileOpen4,
            btnFileOpen1A, btnFileOpen2A, btnFileOpen3A, btnFileOpen4A,
            btnFileOpen1B, btnFileOpen2B, btnFileOpen3B, btnFileOpen4B;
        #endregion MEASUREMENT_3

        #region POWER_SOURCE
        /// <summary>
        /// Per-slot power source grids. Each PsgrdModule holds, in rows 0 to 4, the single display,
        /// the dual display, the single settings grid PsModuleS and the A and B settings grids
        /// PsModuleD?A and PsModuleD?B.
        /// </summary>
        internal Grid PsgrdModule1, PsgrdModule2, PsgrdModule3, PsgrdModule4,
            PsModuleS1, PsModuleS2, PsModuleS3, PsModuleS4,
            PsModuleD1A, PsModuleD2A, PsModuleD3A, PsModuleD4A,
            PsModuleD1B, PsModuleD2B, PsModuleD3B, PsModuleD4B;
        /// <summary>
        /// PsgrdDisplayS is the single-output readout and PsgrdDisplayD the A/B readout; the one
        /// HideSlots prefix "PsgrdDisplay" hides both kinds.
        /// </summary>
        internal UniformGrid PsgrdDisplayS1, PsgrdDisplayS2, PsgrdDisplayS3, PsgrdDisplayS4,
            PsgrdDisplayD1, PsgrdDisplayD2, PsgrdDisplayD3, PsgrdDisplayD4;
        /// <summary>
        /// PslblPowerD?A and PslblPowerD?B are the unit labels that follow the A and B power boxes
        /// in each dual readout.
        /// </summary>
        internal Label PslblModelS1, PslblModelS2, PslblModelS3, PslblModelS4,
            PslblPowerS1, PslblPowerS2, PslblPowerS3, PslblPowerS4,
            PslblModelD1, PslblModelD2, PslblModelD3, PslblModelD4,
            PslblPowerD1A, PslblPowerD2A, PslblPowerD3A, PslblPowerD4A,
            PslblPowerD1B, PslblPowerD2B, PslblPowerD3B, PslblPowerD4B;
        /// <summary>
        /// The Ps-prefixed boxes are readouts inside the display grids. The pS-prefixed boxes,
        /// whose names differ only in letter case, are entry boxes inside the settings grids. Field
        /// and registered names are case-sensitive, so both sets coexist in the NameScope.
        /// </summary>
        internal TextBox PstxtVoltS1, PstxtVoltS2, PstxtVoltS3, PstxtVoltS4,
            PstxtCurrS1, PstxtCurrS2, PstxtCurrS3, PstxtCurrS4,
            PstxtPowerS1, PstxtPowerS2, PstxtPowerS3, PstxtPowerS4,
            PstxtVoltD1A, PstxtVoltD2A, PstxtVoltD3A, PstxtVoltD4A,
            PstxtVoltD1B, PstxtVoltD2B, PstxtVoltD3B, PstxtVoltD4B,
            PstxtCurrD1A, PstxtCurrD2A, PstxtCurrD3A, PstxtCurrD4A,
            PstxtCurrD1B, PstxtCurrD2B, PstxtCurrD3B, PstxtCurrD4B,
            PstxtPowerD1A, PstxtPowerD2A, PstxtPowerD3A, PstxtPowerD4A,
            PstxtPowerD1B, PstxtPowerD2B, PstxtPowerD3B, PstxtPowerD4B,
            pStxtVoltS1, pStxtVoltS2, pStxtVoltS3, pStxtVoltS4,
            pStxtCurrS1, pStxtCurrS2, pStxtCurrS3, pStxtCurrS4,
            pStxtVoltD1A, pStxtVoltD2A, pStxtVoltD3A, pStxtVoltD4A,
            pStxtCurrD1A, pStxtCurrD2A, pStxtCurrD3A, pStxtCurrD4A,
            pStxtVoltD1B, pStxtVoltD2B, pStxtVoltD3B, pStxtVoltD4B,
            pStxtCurrD1B, pStxtCurrD2B, pStxtCurrD3B, pStxtCurrD4B;
        internal Button pSbtnVoltSet1, pSbtnVoltSet2, pSbtnVoltSet3, pSbtnVoltSet4,
            pSbtnCurrSet1, pSbtnCurrSet2, pSbtnCurrSet3, pSbtnCurrSet4,
            pSbtnVoltSetD1A, pSbtnVoltSetD2A, pSbtnVoltSetD3A, pSbtnVoltSetD4A,
            pSbtnCurrSetD1A, pSbtnCurrSetD2A, pSbtnCurrSetD3A, pSbtnCurrSetD4A,
            pSbtnVoltSetD1B, pSbtnVoltSetD2B, pSbtnVoltSetD3B, pSbtnVoltSetD4B,
            pSbtnCurrSetD1B, pSbtnCurrSetD2B, pSbtnCurrSetD3B, pSbtnCurrSetD4B;
        #endregion POWER_SOURCE

        #region MODULE_TABS
        /// <summary>
        /// Module tab fields carry an S prefix. SgrdModule holds readout and buttons as grdModule1
        /// does. interActive is a sibling grid in the same WrapPanel body holding the test file and
        /// command line controls.
        /// </summary>
        internal Grid SgrdModule1, SgrdModule2, SgrdModule3, SgrdModule4, interActive1, interActive2, interActive3, interActive4;
        internal UniformGrid SgrdDisplayS1, SgrdDisplayS2, SgrdDisplayS3, SgrdDisplayS4;
        internal Label SlblModelS1, SlblModelS2, SlblModelS3, SlblModelS4, SlblVAS1, SlblVAS2, SlblVAS3, SlblVAS4,
            SlblPowerS1, SlblPowerS2, SlblPowerS3, SlblPowerS4, SlblModeS1, SlblModeS2, SlblModeS3, SlblModeS4,
            SlblREMs1, SlblREMs2, SlblREMs3, SlblREMs4;
        /// <summary>
        /// The txtTestFile boxes get only txtSimPsCurrClear_PreviewMouseDoubleClick, because
        /// AddInteractive passes a null key handler for them.
        /// </summary>
        internal TextBox StxtVoltS1, StxtVoltS2, StxtVoltS3, StxtVoltS4, StxtCurrS1, StxtCurrS2, StxtCurrS3, StxtCurrS4,
            StxtVAS1, StxtVAS2, StxtVAS3, StxtVAS4, StxtPowerS1, StxtPowerS2, StxtPowerS3, StxtPowerS4,
            txtTestFile1, txtTestFile2, txtTestFile3, txtTestFile4;
        /// <summary>
        /// btnOpenTestFile raises OpenTestFile_Click, btnCmdMacro RunCommandMacro_Click and
        /// btnStopLoop btnAbortLoop_Click. WriteReadCommands is each module's Send button. The
        /// Notepad button in each interactive grid is not stored.
        /// </summary>
        internal Button SbtnMODE1, SbtnMODE2, SbtnMODE3, SbtnMODE4, SbtnPreset1, SbtnPreset2, SbtnPreset3, SbtnPreset4,
            SbtnLOAD1, SbtnLOAD2, SbtnLOAD3, SbtnLOAD4, SbtnLimit1, SbtnLimit2, SbtnLimit3, SbtnLimit4,
            SbtnLEVEL1, SbtnLEVEL2, SbtnLEVEL3, SbtnLEVEL4, SbtnLoadSettings1, SbtnLoadSettings2, SbtnLoadSettings3, SbtnLoadSettings4,
            SbtnIncrement1, SbtnIncrement2, SbtnIncrement3, SbtnIncrement4, SbtnSense1, SbtnSense2, SbtnSense3, SbtnSense4,
            SbtnDecrement1, SbtnDecrement2, SbtnDecrement3, SbtnDecrement4,
            btnOpenTestFile1, btnOpenTestFile2, btnOpenTestFile3, btnOpenTestFile4,
            btnCmdMacro1, btnCmdMacro2, btnCmdMacro3, btnCmdMacro4, btnStopLoop1, btnStopLoop2, btnStopLoop3, btnStopLoop4,
            WriteReadCommands1, WriteReadCommands2, WriteReadCommands3, WriteReadCommands4;
        /// <summary>
        /// LEDs from NewLed, placed after LEVEL and SENSE as on the main frame.
        /// </summary>
        internal Ellipse SledLVL1, SledLVL2, SledLVL3, SledLVL4, SledSense1, SledSense2, SledSense3, SledSense4;
        /// <summary>
        /// Editable command-line combos for the four module tabs; each txtBlockReceive is the
        /// TextBlock placed after that module's Send button.
        /// </summary>
        internal ComboBox comboCmdLine1, comboCmdLine2, comboCmdLine3, comboCmdLine4;
        internal TextBlock txtBlockReceive1, txtBlockReceive2, txtBlockReceive3, txtBlockReceive4;
        #endregion MODULE_TABS

        #region BOTTOM_PANE
        /// <summary>
        /// Docked to the bottom and added to the root DockPanel before MainTabControl. The tab
        /// control, as the panel's last child, fills whatever height is left.
        /// </summary>
        internal Grid BottomPane;
        /// <summary>
        /// txtInterface starts empty, while txtBank and txtState are given "01" in BuildBottomPane.
        /// </summary>
        internal TextBox txtInterface, txtBank, txtState;
        internal Label lblBank, lblState;
        /// <summary>
        /// The STORE button is not in this list; its reference is discarded, so it gets no Name.
        /// </summary>
        internal Button btnBankInc, btnBankDec, btnStateInc, btnStateDec, btnLaunchAutoSeq, btnSystem, LOCAL, btnAllLOAD, INIT;
        /// <summary>
        /// Ten radio buttons in one WrapPanel with no GroupName. WPF groups such buttons by parent,
        /// so checking one unchecks the other nine.
        /// </summary>
        internal RadioButton rBtnState1, rBtnState2, rBtnState3, rBtnState4, rBtnState5,
            rBtnState6, rBtnState7, rBtnState8, rBtnState9, rBtnState10;
        #endregion BOTTOM_PANE

        /// <summary>
        /// Builds the full control tree during construction, so every field above is assigned
        /// before the constructor returns.
        /// </summary>
        public MainTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Attaches Window_MouseLeftButtonDown, builds the root DockPanel, then runs the Build
        /// methods. RegisterControlNames and HideSlots must come after every Build call: both read
        /// the fields by reflection, and HideSlots casts each matching field without a null check.
        /// SelectionChanged is hooked last, so selection changes raised while tabs are being added
        /// reach no handler.
        /// </summary>
        public void InitializeComponent()
        {
            MouseLeftButtonDown += Window_MouseLeftButtonDown;

            DockPanel root = new DockPanel();
            BottomPane = new Grid();
            DockPanel.SetDock(BottomPane, Dock.Bottom);
            root.Children.Add(BottomPane);
            MainTabControl = new TabControl();
            root.Children.Add(MainTabControl);
            Content = root;

            BuildMainFrameTab();
            BuildChassisTabs();
            BuildMeasurementTabs();
            BuildPowerSourceTab();
            BuildModuleTabs();
            BuildBottomPane();
            RegisterControlNames();
            HideSlots();

            MainTabControl.SelectionChanged += MainTabControl_SelectionChanged;
        }

        /// <summary>
        /// Lays out four main-frame slots in the tab's WrapPanel. Worked for slot 2: display in row
        /// 0, coupledPhase2 in row 1, functionControl2 in row 2, and the eleven controls in rows 0
        /// to 10 of functionControl2. Slot 1 stacks those controls straight into grdModule1 as rows
        /// 2 to 12. Slot 4 has no coupled-phase label, so functionControl4 lands in row 1.
        /// </summary>
        private void BuildMainFrameTab()
        {
            WrapPanel body;
            tabMainFrame = AddTab("Main Frame", out body);
            // Only this tab's Topic Help item raises MainFrameHelp_Click; every other tab with a
            // help menu uses SelectHelpFile_Click. The returned item is dropped here.
            AddHelpMenu(tabMainFrame, MainFrameHelp_Click);

            grdModule1 = AddModuleDisplay(body, out grdDisplayS1, out lblModelS1, out txtVoltS1, out txtCurrS1, out txtVAS1, out lblVAS1, out txtPowerS1, out lblPowerS1, out lblModeS1, out lblREMs1);
            coupledPhase1 = NewLabel(grdModule1);
            AddModuleControls(grdModule1, out btnMODE1, out btnPreset1, out btnLOAD1, out btnLimit1, out btnLEVEL1, out ledLVL1, out btnLoadSettings1, out btnIncrement1, out btnSense1, out ledSense1, out btnDecrement1);

            grdModule2 = AddModuleDisplay(body, out grdDisplayS2, out lblModelS2, out txtVoltS2, out txtCurrS2, out txtVAS2, out lblVAS2, out txtPowerS2, out lblPowerS2, out lblModeS2, out lblREMs2);
            coupledPhase2 = NewLabel(grdModule2);
            functionControl2 = NewGrid(grdModule2);
            AddModuleControls(functionControl2, out btnMODE2, out btnPreset2, out btnLOAD2, out btnLimit2, out btnLEVEL2, out ledLVL2, out btnLoadSettings2, out btnIncrement2, out btnSense2, out ledSense2, out btnDecrement2);

            grdModule3 = AddModuleDisplay(body, out grdDisplayS3, out lblModelS3, out txtVoltS3, out txtCurrS3, out txtVAS3, out lblVAS3, out txtPowerS3, out lblPowerS3, out lblModeS3, out lblREMs3);
            coupledPhase3 = NewLabel(grdModule3);
            functionControl3 = NewGrid(grdModule3);
            AddModuleControls(functionControl3, out btnMODE3, out btnPreset3, out btnLOAD3, out btnLimit3, out btnLEVEL3, out ledLVL3, out btnLoadSettings3, out btnIncrement3, out btnSense3, out ledSense3, out btnDecrement3);

            grdModule4 = AddModuleDisplay(body, out grdDisplayS4, out lblModelS4, out txtVoltS4, out txtCurrS4, out txtVAS4, out lblVAS4, out txtPowerS4, out lblPowerS4, out lblModeS4, out lblREMs4);
            functionControl4 = NewGrid(grdModule4);
            AddModuleControls(functionControl4, out btnMODE4, out btnPreset4, out btnLOAD4, out btnLimit4, out btnLEVEL4, out ledLVL4, out btnLoadSettings4, out btnIncrement4, out btnSense4, out ledSense4, out btnDecrement4);
        }

        /// <summary>
        /// Builds the three chassis tabs, each with a help menu, one grid of readouts, the chassis
        /// button column and a command line, in that order. Only chassis 1 interleaves phase 2 and
        /// phase 3 sub-grids between its own voltage, current and power rows.
        /// </summary>
        private void BuildChassisTabs()
        {
            WrapPanel body;
            // C# accepts the same local for several out arguments, so each assignment replaces the
            // previous one. The discarded chassis 2 and 3 buttons remain reachable only through
            // the visual tree.
            Button spare;

            // Chassis 1: three phase displays
            wTabChassis1 = AddTab("Chassis 1", out body);
            chassisHelp1 = AddHelpMenu(wTabChassis1, SelectHelpFile_Click);
            gridChassis1 = NewGrid(body);
            wLblPhs1 = NewLabel(gridChassis1);
            wTxtVoltS1 = NewTextBox(gridChassis1);
            // The phase 2 voltage sub-grid takes its own Auto row of gridChassis1 right after
            // wTxtVoltS1. The phase 2 label and box then stack inside it.
            xUnitNumTwoV2 = NewGrid(gridChassis1);
            wLblPhs2 = NewLabel(xUnitNumTwoV2);
            xTxtVoltTwoV2 = NewTextBox(xUnitNumTwoV2);
            yUnitNumThreeV3 = NewGrid(gridChassis1);
            wLblPhs3 = NewLabel(yUnitNumThreeV3);
            yTxtVoltThreeV3 = NewTextBox(yUnitNumThreeV3);
            wLblModeS1 = NewLabel(gridChassis1);
            wLblREMs1 = NewLabel(gridChassis1);
            wTxtCurrS1 = NewTextBox(gridChassis1);
            // This sub-grid holds phase 2's mode and remote labels ahead of its current box, the
            // same order phase 1 uses directly in gridChassis1.
            xUitNumTwoI2 = NewGrid(gridChassis1);
            xLblModeTwoV2 = NewLabel(xUitNumTwoI2);
            xLblREMTwoI2 = NewLabel(xUitNumTwoI2);
            xTxtCurrI2 = NewTextBox(xUitNumTwoI2);
            yUnitNumThreeI3 = NewGrid(gridChassis1);
            yLblModeThreeV3 = NewLabel(yUnitNumThreeI3);
            ylblREMThreeI3 = NewLabel(yUnitNumThreeI3);
            ytxtCurrThreeI3 = NewTextBox(yUnitNumThreeI3);
            // VA and power boxes go through NewPowerBox to pick up the txtPowerS handlers; the
            // voltage and current boxes above do not.
            wTxtVAS1 = NewPowerBox(gridChassis1);
            wLblVa1 = NewLabel(gridChassis1);
            wTxtPowerS1 = NewPowerBox(gridChassis1);
            wLblWatt = NewLabel(gridChassis1);
            xUnitNumTwoP2 = NewGrid(gridChassis1);
            wTxtVAP2 = NewPowerBox(xUnitNumTwoP2);
            wLblVaP2 = NewLabel(xUnitNumTwoP2);
            xTxtPowerS1 = NewPowerBox(xUnitNumTwoP2);
            xLblVaWattsP2 = NewLabel(xUnitNumTwoP2);
            yUnitNumThreeP3 = NewGrid(gridChassis1);
            wTxtVAP3 = NewPowerBox(yUnitNumThreeP3);
            wLblVaP3 = NewLabel(yUnitNumThreeP3);
            yTxtPowerP1 = NewPowerBox(yUnitNumThreeP3);
            yLblVaWattsP3 = NewLabel(yUnitNumThreeP3);
            // Placed after all the figures, so the model label sits in the row just above the
            // first chassis button.
            wChassisModel1 = NewLabel(gridChassis1);
            AddChassisControls(gridChassis1, out wbtnMODE1, out wbtnConfig1, out wbtnPreset1, out wbtnSStop1, out wbtnLOAD1, out wbtnLEVELxx, out wbtnLimit1, out wbtnLEVEL1, out wledLVL1, out wbtnLoadSetting1, out wbtnIncremecnt1, out wbtnSense1, out wledRng1, out wbtnDecrement1);
            // The command line comes last, so its combo, Send button and TextBlock take the final
            // three rows of each chassis grid.
            AddCommandLine(gridChassis1, out scomboCmdLine1, out sWriteReadCommands1, out stxtBlockReceive1);

            // Chassis 2
            wTabChassis2 = AddTab("Chassis 2", out body);
            chassisHelp2 = AddHelpMenu(wTabChassis2, SelectHelpFile_Click);
            gridChassis2 = NewGrid(body);
            wTxtVoltS2 = NewTextBox(gridChassis2);
            wLblModeS2 = NewLabel(gridChassis2);
            wLblREMs2 = NewLabel(gridChassis2);
            wTxtCurrS2 = NewTextBox(gridChassis2);
            wTxtVAS2 = NewPowerBox(gridChassis2);
            wLblVa2 = NewLabel(gridChassis2);
            wTxtPowerS2 = NewPowerBox(gridChassis2);
            wLblWatt2 = NewLabel(gridChassis2);
            wChassisModel2 = NewLabel(gridChassis2);
            AddChassisControls(gridChassis2, out wbtnMODE2, out spare, out wbtnPreset2, out spare, out wbtnLOAD2, out spare, out wbtnLimit2, out wbtnLEVEL2, out wledLVL2, out wbtnLoadSetting2, out wbtnIncremecnt2, out wbtnSense2, out wledRng2, out wbtnDecrement2);
            AddCommandLine(gridChassis2, out scomboCmdLine2, out sWriteReadCommands2, out stxtBlockReceive2);

            // Chassis 3
            wTabChassis3 = AddTab("Chassis 3", out body);
            chassisHelp3 = AddHelpMenu(wTabChassis3, SelectHelpFile_Click);
            gridChassis3 = NewGrid(body);
            wTxtVoltS3 = NewTextBox(gridChassis3);
            wLblModeS3 = NewLabel(gridChassis3);
            wLblREMs3 = NewLabel(gridChassis3);
            wTxtCurrS3 = NewTextBox(gridChassis3);
            wTxtVAS3 = NewPowerBox(gridChassis3);
            wLblVa3 = NewLabel(gridChassis3);
            wTxtPowerS3 = NewPowerBox(gridChassis3);
            wLblWatt3 = NewLabel(gridChassis3);
            wChassisModel3 = NewLabel(gridChassis3);
            AddChassisControls(gridChassis3, out wbtnMODE3, out spare, out wbtnPreset3, out spare, out wbtnLOAD3, out spare, out wbtnLimit3, out wbtnLEVEL3, out wledLVL3, out wbtnLoadSetting3, out wbtnIncremecnt3, out wbtnSense3, out wledRng3, out wbtnDecrement3);
            AddCommandLine(gridChassis3, out scomboCmdLine3, out sWriteReadCommands3, out stxtBlockReceive3);
        }

        /// <summary>
        /// Each measurement tab gets four charts. Each chart grid receives its S log row, then the
        /// A and B rows, which also carry a channel combo. Worked for ochartDisplay1: AddChart
        /// leaves the plotter in row 0, then odataLogGridS1, odataLogGridD1A and odataLogGridD1B
        /// take rows 1, 2 and 3. Measurements 1 and 2 place charts straight into the WrapPanel,
        /// measurement 3 into measSecGrid. No measurement tab gets a help menu.
        /// </summary>
        private void BuildMeasurementTabs()
        {
            WrapPanel body;

            tabMeasData1 = AddTab("Measurement 1", out body);
            ochartDisplay1 = AddChart(body, out oplotter1, out odateAxis1, out oheaderTitile1, out opowerLegend1, out ovaLegend1, out ocurrentLegend1, out ovoltageLegend1, out ohAxisContent1);
            odataLogGridS1 = AddLogRow(ochartDisplay1, out ochkLogDataFile1, out otxtInterval1, out ocomboChartColor1, out otxtPathFileName1, out obtnFileOpen1);
            odataLogGridD1A = AddLogRow(ochartDisplay1, out ochkLogDataFile1A, out otxtInterval1A, out ocomboChartColor1A, out otxtPathFileName1A, out obtnFileOpen1A, out ocomboToggleChan1A);
            odataLogGridD1B = AddLogRow(ochartDisplay1, out ochkLogDataFile1B, out otxtInterval1B, out ocomboChartColor1B, out otxtPathFileName1B, out obtnFileOpen1B, out ocomboToggleChan1B);
            ochartDisplay2 = AddChart(body, out oplotter2, out odateAxis2, out oheaderTitile2, out opowerLegend2, out ovaLegend2, out ocurrentLegend2, out ovoltageLegend2, out ohAxisContent2);
            odataLogGridS2 = AddLogRow(ochartDisplay2, out ochkLogDataFile2, out otxtInterval2, out ocomboChartColor2, out otxtPathFileName2, out obtnFileOpen2);
            odataLogGridD2A = AddLogRow(ochartDisplay2, out ochkLogDataFile2A, out otxtInterval2A, out ocomboChartColor2A, out otxtPathFileName2A, out obtnFileOpen2A, out ocomboToggleChan2A);
            odataLogGridD2B = AddLogRow(ochartDisplay2, out ochkLogDataFile2B, out otxtInterval2B, out ocomboChartColor2B, out otxtPathFileName2B, out obtnFileOpen2B, out ocomboToggleChan2B);
            ochartDisplay3 = AddChart(body, out oplotter3, out odateAxis3, out oheaderTitile3, out opowerLegend3, out ovaLegend3, out ocurrentLegend3, out ovoltageLegend3, out ohAxisContent3);
            odataLogGridS3 = AddLogRow(ochartDisplay3, out ochkLogDataFile3, out otxtInterval3, out ocomboChartColor3, out otxtPathFileName3, out obtnFileOpen3);
            odataLogGridD3A = AddLogRow(ochartDisplay3, out ochkLogDataFile3A, out otxtInterval3A, out ocomboChartColor3A, out otxtPathFileName3A, out obtnFileOpen3A, out ocomboToggleChan3A);
            odataLogGridD3B = AddLogRow(ochartDisplay3, out ochkLogDataFile3B, out otxtInterval3B, out ocomboChartColor3B, out otxtPathFileName3B, out obtnFileOpen3B, out ocomboToggleChan3B);
            ochartDisplay4 = AddChart(body, out oplotter4, out odateAxis4, out oheaderTitile4, out opowerLegend4, out ovaLegend4, out ocurrentLegend4, out ovoltageLegend4, out ohAxisContent4);
            odataLogGridS4 = AddLogRow(ochartDisplay4, out ochkLogDataFile4, out otxtInterval4, out ocomboChartColor4, out otxtPathFileName4, out obtnFileOpen4);
            odataLogGridD4A = AddLogRow(ochartDisplay4, out ochkLogDataFile4A, out otxtInterval4A, out ocomboChartColor4A, out otxtPathFileName4A, out obtnFileOpen4A, out ocomboToggleChan4A);
            odataLogGridD4B = AddLogRow(ochartDisplay4, out ochkLogDataFile4B, out otxtInterval4B, out ocomboChartColor4B, out otxtPathFileName4B, out obtnFileOpen4B, out ocomboToggleChan4B);

            tabMeasData2 = AddTab("Measurement 2", out body);
            tchartDisplay1 = AddChart(body, out tplotter1, out tdateAxis1, out theaderTitile1, out tpowerLegend1, out tvaLegend1, out tcurrentLegend1, out tvoltageLegend1, out thAxisContent1);
            tdataLogGridS1 = AddLogRow(tchartDisplay1, out tchkLogDataFile1, out ttxtInterval1, out tcomboChartColor1, out ttxtPathFileName1, out tbtnFileOpen1);
            tdataLogGridD1A = AddLogRow(tchartDisplay1, out tchkLogDataFile1A, out ttxtInterval1A, out tcomboChartColor1A, out ttxtPathFileName1A, out tbtnFileOpen1A, out tcomboToggleChan1A);
            tdataLogGridD1B = AddLogRow(tchartDisplay1, out tchkLogDataFile1B, out ttxtInterval1B, out tcomboChartColor1B, out ttxtPathFileName1B, out tbtnFileOpen1B, out tcomboToggleChan1B);
            tchartDisplay2 = AddChart(body, out tplotter2, out tdateAxis2, out theaderTitile2, out tpowerLegend2, out tvaLegend2, out tcurrentLegend2, out tvoltageLegend2, out thAxisContent2);
            tdataLogGridS2 = AddLogRow(tchartDisplay2, out tchkLogDataFile2, out ttxtInterval2, out tcomboChartColor2, out ttxtPathFileName2, out tbtnFileOpen2);
            tdataLogGridD2A = AddLogRow(tchartDisplay2, out tchkLogDataFile2A, out ttxtInterval2A, out tcomboChartColor2A, out ttxtPathFileName2A, out tbtnFileOpen2A, out tcomboToggleChan2A);
            tdataLogGridD2B = AddLogRow(tchartDisplay2, out tchkLogDataFile2B, out ttxtInterval2B, out tcomboChartColor2B, out ttxtPathFileName2B, out tbtnFileOpen2B, out tcomboToggleChan2B);
            tchartDisplay3 = AddChart(body, out tplotter3, out tdateAxis3, out theaderTitile3, out tpowerLegend3, out tvaLegend3, out tcurrentLegend3, out tvoltageLegend3, out thAxisContent3);
            tdataLogGridS3 = AddLogRow(tchartDisplay3, out tchkLogDataFile3, out ttxtInterval3, out tcomboChartColor3, out ttxtPathFileName3, out tbtnFileOpen3);
            tdataLogGridD3A = AddLogRow(tchartDisplay3, out tchkLogDataFile3A, out ttxtInterval3A, out tcomboChartColor3A, out ttxtPathFileName3A, out tbtnFileOpen3A, out tcomboToggleChan3A);
            tdataLogGridD3B = AddLogRow(tchartDisplay3, out tchkLogDataFile3B, out ttxtInterval3B, out tcomboChartColor3B, out ttxtPathFileName3B, out tbtnFileOpen3B, out tcomboToggleChan3B);
            tchartDisplay4 = AddChart(body, out tplotter4, out tdateAxis4, out theaderTitile4, out tpowerLegend4, out tvaLegend4, out tcurrentLegend4, out tvoltageLegend4, out thAxisContent4);
            tdataLogGridS4 = AddLogRow(tchartDisplay4, out tchkLogDataFile4, out ttxtInterval4, out tcomboChartColor4, out ttxtPathFileName4, out tbtnFileOpen4);
            tdataLogGridD4A = AddLogRow(tchartDisplay4, out tchkLogDataFile4A, out ttxtInterval4A, out tcomboChartColor4A, out ttxtPathFileName4A, out tbtnFileOpen4A, out tcomboToggleChan4A);
            tdataLogGridD4B = AddLogRow(tchartDisplay4, out tchkLogDataFile4B, out ttxtInterval4B, out tcomboChartColor4B, out ttxtPathFileName4B, out tbtnFileOpen4B, out tcomboToggleChan4B);

            tabMeasData3 = AddTab("Measurement 3", out body);
            measMainGrid = NewGrid(body);
            measSecGrid = NewGrid(measMainGrid);
            // Charts here are built in the order 1, 3, 2, 4, so measSecGrid rows 0 to 3 hold
            // chartDisplay1, chartDisplay3, chartDisplay2 and chartDisplay4. The digit in a field
            // name does not give its row on this tab.
            chartDisplay1 = AddChart(measSecGrid, out plotter1, out dateAxis1, out headerTitile1, out powerLegend1, out vaLegend1, out currentLegend1, out voltageLegend1, out hAxisContent1);
            dataLogGridS1 = AddLogRow(chartDisplay1, out chkLogDataFile1, out txtInterval1, out comboChartColor1, out txtPathFileName1, out btnFileOpen1);
            dataLogGridD1A = AddLogRow(chartDisplay1, out chkLogDataFile1A, out txtInterval1A, out comboChartColor1A, out txtPathFileName1A, out btnFileOpen1A, out comboToggleChan1A);
            dataLogGridD1B = AddLogRow(chartDisplay1, out chkLogDataFile1B, out txtInterval1B, out comboChartColor1B, out txtPathFileName1B, out btnFileOpen1B, out comboToggleChan1B);
            chartDisplay3 = AddChart(measSecGrid, out plotter3, out dateAxis3, out headerTitile3, out powerLegend3, out vaLegend3, out currentLegend3, out voltageLegend3, out hAxisContent3);
            dataLogGridS3 = AddLogRow(chartDisplay3, out chkLogDataFile3, out txtInterval3, out comboChartColor3, out txtPathFileName3, out btnFileOpen3);
            dataLogGridD3A = AddLogRow(chartDisplay3, out chkLogDataFile3A, out txtInterval3A, out comboChartColor3A, out txtPathFileName3A, out btnFileOpen3A, out comboToggleChan3A);
            dataLogGridD3B = AddLogRow(chartDisplay3, out chkLogDataFile3B, out txtInterval3B, out comboChartColor3B, out txtPathFileName3B, out btnFileOpen3B, out comboToggleChan3B);
            chartDisplay2 = AddChart(measSecGrid, out plotter2, out dateAxis2, out headerTitile2, out powerLegend2, out vaLegend2, out currentLegend2, out voltageLegend2, out hAxisContent2);
            dataLogGridS2 = AddLogRow(chartDisplay2, out chkLogDataFile2, out txtInterval2, out comboChartColor2, out txtPathFileName2, out btnFileOpen2);
            dataLogGridD2A = AddLogRow(chartDisplay2, out chkLogDataFile2A, out txtInterval2A, out comboChartColor2A, out txtPathFileName2A, out btnFileOpen2A, out comboToggleChan2A);
            dataLogGridD2B = AddLogRow(chartDisplay2, out chkLogDataFile2B, out txtInterval2B, out comboChartColor2B, out txtPathFileName2B, out btnFileOpen2B, out comboToggleChan2B);
            chartDisplay4 = AddChart(measSecGrid, out plotter4, out dateAxis4, out headerTitile4, out powerLegend4, out vaLegend4, out currentLegend4, out voltageLegend4, out hAxisContent4);
            dataLogGridS4 = AddLogRow(chartDisplay4, out chkLogDataFile4, out txtInterval4, out comboChartColor4, out txtPathFileName4, out btnFileOpen4);
            dataLogGridD4A = AddLogRow(chartDisplay4, out chkLogDataFile4A, out txtInterval4A, out comboChartColor4A, out txtPathFileName4A, out btnFileOpen4A, out comboToggleChan4A);
            dataLogGridD4B = AddLogRow(chartDisplay4, out chkLogDataFile4B, out txtInterval4B, out comboChartColor4B, out txtPathFileName4B, out btnFileOpen4B, out comboToggleChan4B);
        }

        /// <summary>
        /// Every one of the four slots gets both a single-output and an A/B display plus single, A
        /// and B settings grids. HideSlots hides PsgrdModule, both display kinds and PsModuleS;
        /// PsModuleD?A and PsModuleD?B match none of its prefixes. This tab gets no help menu.
        /// </summary>
        private void BuildPowerSourceTab()
        {
            WrapPanel body;
            acPowerSource = AddTab("Power Source", out body);

            PsgrdModule1 = NewGrid(body);
            PsgrdDisplayS1 = AddSourceDisplay(PsgrdModule1, out PslblModelS1, out PstxtVoltS1, out PstxtCurrS1, out PstxtPowerS1, out PslblPowerS1);
            PsgrdDisplayD1 = AddDualSourceDisplay(PsgrdModule1, out PslblModelD1, out PstxtVoltD1A, out PstxtVoltD1B, out PstxtCurrD1A, out PstxtCurrD1B, out PstxtPowerD1A, out PslblPowerD1A, out PstxtPowerD1B, out PslblPowerD1B);
            // Each settings grid stacks four rows: voltage entry, Set V, current entry, Set I.
            PsModuleS1 = AddSourceSettings(PsgrdModule1, out pStxtVoltS1, out pSbtnVoltSet1, out pStxtCurrS1, out pSbtnCurrSet1);
            PsModuleD1A = AddSourceSettings(PsgrdModule1, out pStxtVoltD1A, out pSbtnVoltSetD1A, out pStxtCurrD1A, out pSbtnCurrSetD1A);
            PsModuleD1B = AddSourceSettings(PsgrdModule1, out pStxtVoltD1B, out pSbtnVoltSetD1B, out pStxtCurrD1B, out pSbtnCurrSetD1B);

            PsgrdModule2 = NewGrid(body);
            PsgrdDisplayS2 = AddSourceDisplay(PsgrdModule2, out PslblModelS2, out PstxtVoltS2, out PstxtCurrS2, out PstxtPowerS2, out PslblPowerS2);
            PsgrdDisplayD2 = AddDualSourceDisplay(PsgrdModule2, out PslblModelD2, out PstxtVoltD2A, out PstxtVoltD2B, out PstxtCurrD2A, out PstxtCurrD2B, out PstxtPowerD2A, out PslblPowerD2A, out PstxtPowerD2B, out PslblPowerD2B);
            PsModuleS2 = AddSourceSettings(PsgrdModule2, out pStxtVoltS2, out pSbtnVoltSet2, out pStxtCurrS2, out pSbtnCurrSet2);
            PsModuleD2A = AddSourceSettings(PsgrdModule2, out pStxtVoltD2A, out pSbtnVoltSetD2A, out pStxtCurrD2A, out pSbtnCurrSetD2A);
            PsModuleD2B = AddSourceSettings(PsgrdModule2, out pStxtVoltD2B, out pSbtnVoltSetD2B, out pStxtCurrD2B, out pSbtnCurrSetD2B);

            PsgrdModule3 = NewGrid(body);
            PsgrdDisplayS3 = AddSourceDisplay(PsgrdModule3, out PslblModelS3, out PstxtVoltS3, out PstxtCurrS3, out PstxtPowerS3, out PslblPowerS3);
            PsgrdDisplayD3 = AddDualSourceDisplay(PsgrdModule3, out PslblModelD3, out PstxtVoltD3A, out PstxtVoltD3B, out PstxtCurrD3A, out PstxtCurrD3B, out PstxtPowerD3A, out PslblPowerD3A, out PstxtPowerD3B, out PslblPowerD3B);
            PsModuleS3 = AddSourceSettings(PsgrdModule3, out pStxtVoltS3, out pSbtnVoltSet3, out pStxtCurrS3, out pSbtnCurrSet3);
            PsModuleD3A = AddSourceSettings(PsgrdModule3, out pStxtVoltD3A, out pSbtnVoltSetD3A, out pStxtCurrD3A, out pSbtnCurrSetD3A);
            PsModuleD3B = AddSourceSettings(PsgrdModule3, out pStxtVoltD3B, out pSbtnVoltSetD3B, out pStxtCurrD3B, out pSbtnCurrSetD3B);

            PsgrdModule4 = NewGrid(body);
            PsgrdDisplayS4 = AddSourceDisplay(PsgrdModule4, out PslblModelS4, out PstxtVoltS4, out PstxtCurrS4, out PstxtPowerS4, out PslblPowerS4);
            PsgrdDisplayD4 = AddDualSourceDisplay(PsgrdModule4, out PslblModelD4, out PstxtVoltD4A, out PstxtVoltD4B, out PstxtCurrD4A, out PstxtCurrD4B, out PstxtPowerD4A, out PslblPowerD4A, out PstxtPowerD4B, out PslblPowerD4B);
            PsModuleS4 = AddSourceSettings(PsgrdModule4, out pStxtVoltS4, out pSbtnVoltSet4, out pStxtCurrS4, out pSbtnCurrSet4);
            PsModuleD4A = AddSourceSettings(PsgrdModule4, out pStxtVoltD4A, out pSbtnVoltSetD4A, out pStxtCurrD4A, out pSbtnCurrSetD4A);
            PsModuleD4B = AddSourceSettings(PsgrdModule4, out pStxtVoltD4B, out pSbtnVoltSetD4B, out pStxtCurrD4B, out pSbtnCurrSetD4B);
        }

        /// <summary>
        /// Each module tab gets a help menu and a module grid holding the readout in row 0 and the
        /// eleven controls in rows 1 to 11. The interactive grid follows the module grid in the
        /// same WrapPanel, so it flows beside or below it with the window width.
        /// </summary>
        private void BuildModuleTabs()
        {
            WrapPanel body;

            tabModule1 = AddTab("Module 1", out body);
            moduleHelp1 = AddHelpMenu(tabModule1, SelectHelpFile_Click);
            SgrdModule1 = AddModuleDisplay(body, out SgrdDisplayS1, out SlblModelS1, out StxtVoltS1, out StxtCurrS1, out StxtVAS1, out SlblVAS1, out StxtPowerS1, out SlblPowerS1, out SlblModeS1, out SlblREMs1);
            AddModuleControls(SgrdModule1, out SbtnMODE1, out SbtnPreset1, out SbtnLOAD1, out SbtnLimit1, out SbtnLEVEL1, out SledLVL1, out SbtnLoadSettings1, out SbtnIncrement1, out SbtnSense1, out SledSense1, out SbtnDecrement1);
            interActive1 = AddInteractive(body, out txtTestFile1, out btnOpenTestFile1, out btnCmdMacro1, out btnStopLoop1, out comboCmdLine1, out WriteReadCommands1, out txtBlockReceive1);

            tabModule2 = AddTab("Module 2", out body);
            moduleHelp2 = AddHelpMenu(tabModule2, SelectHelpFile_Click);
            SgrdModule2 = AddModuleDisplay(body, out SgrdDisplayS2, out SlblModelS2, out StxtVoltS2, out StxtCurrS2, out StxtVAS2, out SlblVAS2, out StxtPowerS2, out SlblPowerS2, out SlblModeS2, out SlblREMs2);
            AddModuleControls(SgrdModule2, out SbtnMODE2, out SbtnPreset2, out SbtnLOAD2, out SbtnLimit2, out SbtnLEVEL2, out SledLVL2, out SbtnLoadSettings2, out SbtnIncrement2, out SbtnSense2, out SledSense2, out SbtnDecrement2);
            interActive2 = AddInteractive(body, out txtTestFile2, out btnOpenTestFile2, out btnCmdMacro2, out btnStopLoop2, out comboCmdLine2, out WriteReadCommands2, out txtBlockReceive2);

            tabModule3 = AddTab("Module 3", out body);
            moduleHelp3 = AddHelpMenu(tabModule3, SelectHelpFile_Click);
            SgrdModule3 = AddModuleDisplay(body, out SgrdDisplayS3, out SlblModelS3, out StxtVoltS3, out StxtCurrS3, out StxtVAS3, out SlblVAS3, out StxtPowerS3, out SlblPowerS3, out SlblModeS3, out SlblREMs3);
            AddModuleControls(SgrdModule3, out SbtnMODE3, out SbtnPreset3, out SbtnLOAD3, out SbtnLimit3, out SbtnLEVEL3, out SledLVL3, out SbtnLoadSettings3, out SbtnIncrement3, out SbtnSense3, out SledSense3, out SbtnDecrement3);
            interActive3 = AddInteractive(body, out txtTestFile3, out btnOpenTestFile3, out btnCmdMacro3, out btnStopLoop3, out comboCmdLine3, out WriteReadCommands3, out txtBlockReceive3);

            tabModule4 = AddTab("Module 4", out body);
            moduleHelp4 = AddHelpMenu(tabModule4, SelectHelpFile_Click);
            SgrdModule4 = AddModuleDisplay(body, out SgrdDisplayS4, out SlblModelS4, out StxtVoltS4, out StxtCurrS4, out StxtVAS4, out SlblVAS4, out StxtPowerS4, out SlblPowerS4, out SlblModeS4, out SlblREMs4);
            AddModuleControls(SgrdModule4, out SbtnMODE4, out SbtnPreset4, out SbtnLOAD4, out SbtnLimit4, out SbtnLEVEL4, out SledLVL4, out SbtnLoadSettings4, out SbtnIncrement4, out SbtnSense4, out SledSense4, out SbtnDecrement4);
            interActive4 = AddInteractive(body, out txtTestFile4, out btnOpenTestFile4, out btnCmdMacro4, out btnStopLoop4, out comboCmdLine4, out WriteReadCommands4, out txtBlockReceive4);
        }

        /// <summary>
        /// The bar is a WrapPanel placed in row 0 of BottomPane. Inside it, controls flow left to
        /// right in call order and wrap when the window narrows.
        /// </summary>
        private void BuildBottomPane()
        {
            WrapPanel bar = Place(BottomPane, new WrapPanel());
            txtInterface = NewTextBox(bar);
            lblBank = Place(bar, new Label { Content = "Bank" });
            txtBank = NewTextBox(bar);
            // Both counters start at "01"; the increment and decrement buttons below handle them
            // through their own Click handlers.
            txtBank.Text = "01";
            lblState = Place(bar, new Label { Content = "State" });
            txtState = NewTextBox(bar);
            txtState.Text = "01";
            btnBankInc = NewButton(bar, "Bank +", btnBankInc_Click);
            btnBankDec = NewButton(bar, "Bank -", btnBankDec_Click);
            btnStateInc = NewButton(bar, "State +", btnStateInc_Click);
            btnStateDec = NewButton(bar, "State -", btnStateDec_Click);
            btnLaunchAutoSeq = NewButton(bar, "Auto Sequence", LaunchAutoSeq_Click);
            // All ten share rBtnState_Click, so that handler tells them apart only by sender, e.g.
            // Name "rBtnState7" or Content "7".
            rBtnState1 = NewStateButton(bar, 1);
            rBtnState2 = NewStateButton(bar, 2);
            rBtnState3 = NewStateButton(bar, 3);
            rBtnState4 = NewStateButton(bar, 4);
            rBtnState5 = NewStateButton(bar, 5);
            rBtnState6 = NewStateButton(bar, 6);
            rBtnState7 = NewStateButton(bar, 7);
            rBtnState8 = NewStateButton(bar, 8);
            rBtnState9 = NewStateButton(bar, 9);
            rBtnState10 = NewStateButton(bar, 10);
            btnSystem = NewButton(bar, "SYSTEM", btnSystem_Click);
            LOCAL = NewButton(bar, "LOCAL", LOCAL_Click);
            // STORE raises btnStoreBankState_Click, but the returned button is discarded, so it
            // has no field and no Name.
            NewButton(bar, "STORE", btnStoreBankState_Click);
            btnAllLOAD = NewButton(bar, "ALL LOAD", btnAllLOAD_Click);
            INIT = NewButton(bar, "INIT", INIT_Click);
        }

        #region LAYOUT_HELPERS
        /// <summary>
        /// Gives each control field its field's name and registers it, as x:Name does, so the
        /// handlers read the module from sender's Name and FindName finds the control.
        /// </summary>
        private void RegisterControlNames()
        {
            // A fresh NameScope is set on the window before any RegisterName call, so the names
            // land in the window's own scope and FindName on the window resolves them. Calling
            // this again would replace the scope with an empty one before registering again.
            NameScope.SetNameScope(this, new NameScope());
            // Instance plus NonPublic returns the class's internal and private fields, including
            // those declared in its other partial files. Any private field holding a
            // FrameworkElement is therefore named here too.
            foreach (FieldInfo field in typeof(MainTab).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                // Unassigned fields and fields holding anything other than a FrameworkElement give
                // null from the as cast and are skipped.
                FrameworkElement element = field.GetValue(this) as FrameworkElement;
                // Window-typed fields are excluded, so a field referring to this or another window
                // is neither renamed nor registered.
                if (element != null && !(element is Window))
                {
                    // Field names are unique within the class, so this loop itself never registers
                    // a name twice. If two fields pointed at one element, both names would be
                    // registered for it, but Name would keep whichever field came last.
                    element.Name = field.Name;
                    RegisterName(field.Name, element);
                }
            }
        }

        /// <summary>
        /// The slots' panels, charts and log rows start hidden and their tabs collapsed, so only
        /// what LoadModules shows for an installed module is seen. The A/B rows stay hidden.
        /// </summary>
        private void HideSlots()
        {
            // Matching uses StartsWith, so "grdModule" covers grdModule1 to grdModule4 and
            // "PsgrdDisplay" covers both S and D readouts. "dataLogGrid" does not match
            // "odataLogGrid", which is why the o and t entries are listed separately. Any new
            // field beginning with one of these prefixes is hidden as well.
            string[] sPanels = { "grdModule", "grdDisplayS", "SgrdDisplayS", "PsgrdDisplay", "PsModuleS", "PsgrdModule",
                "chartDisplay", "ochartDisplay", "tchartDisplay", "dataLogGrid", "odataLogGrid", "tdataLogGrid" };
            // Every matching field is cast to UIElement and dereferenced unchecked, so each must
            // already hold a UIElement when this runs.
            foreach (FieldInfo field in typeof(MainTab).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                // Tabs are tested first and Collapsed, which removes the tab header and its space.
                // Matching panels get Hidden, which keeps their layout space reserved.
                if (field.Name.StartsWith("tabModule") || field.Name.StartsWith("wTabChassis"))
                    ((UIElement)field.GetValue(this)).Visibility = Visibility.Collapsed;
                else if (System.Array.Exists(sPanels, sName => field.Name.StartsWith(sName)))
                    ((UIElement)field.GetValue(this)).Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Wraps a new WrapPanel body in a DockPanel frame and appends the tab to MainTabControl.
        /// The body is the frame's only child, and as the last child it fills the frame.
        /// AddHelpMenu depends on this frame being the tab's Content.
        /// </summary>
        private TabItem AddTab(string header, out WrapPanel body)
        {
            DockPanel frame = new DockPanel();
            body = new WrapPanel();
            frame.Children.Add(body);
            TabItem tab = new TabItem { Header = header, Content = frame };
            MainTabControl.Items.Add(tab);
            return tab;
        }

        /// <summary>
        /// Inserts a top-docked menu at index 0, leaving the body as the last child so it still
        /// fills the rest. Contents and About use the same handlers on every tab; only the Topic
        /// Help handler varies, and that item is returned. The cast throws for any tab whose
        /// Content is not a DockPanel, so only tabs from AddTab may be passed.
        /// </summary>
        private MenuItem AddHelpMenu(TabItem tab, RoutedEventHandler topicHelp)
        {
            DockPanel frame = (DockPanel)tab.Content;
            Menu menu = new Menu();
            DockPanel.SetDock(menu, Dock.Top);
            frame.Children.Insert(0, menu);

            MenuItem help = new MenuItem { Header = "Help" };
            menu.Items.Add(help);
            MenuItem contents = new MenuItem { Header = "Contents" };
            contents.Click += HelpContents_Click;
            help.Items.Add(contents);
            MenuItem topic = new MenuItem { Header = "Topic Help" };
            topic.Click += topicHelp;
            help.Items.Add(topic);
            MenuItem about = new MenuItem { Header = "About" };
            about.Click += AboutGui_Click;
            help.Items.Add(about);
            return topic;
        }

        /// <summary>
        /// Adds element to parent and returns it typed, so callers create, place and store in one
        /// expression. For a Grid parent it first appends an Auto-height row and puts the element
        /// there: a third element placed into an empty Grid gets row 2 (count 3 minus 1).
        /// WrapPanel, UniformGrid and other panels just receive the child and arrange it
        /// themselves.
        /// </summary>
        private static T Place<T>(Panel parent, T element) where T : UIElement
        {
            Grid grid = parent as Grid;
            if (grid != null)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Grid.SetRow(element, grid.RowDefinitions.Count - 1);
            }
            parent.Children.Add(element);
            return element;
        }

        /// <summary>
        /// The new Grid starts with no row definitions; its own rows appear only as children are
        /// placed into it.
        /// </summary>
        private static Grid NewGrid(Panel parent)
        {
            return Place(parent, new Grid());
        }

        private static Label NewLabel(Panel parent)
        {
            return Place(parent, new Label());
        }

        private static TextBox NewTextBox(Panel parent)
        {
            return Place(parent, new TextBox());
        }

        /// <summary>
        /// keyDown may be null and is then left unattached. doubleClick is attached
        /// unconditionally, and every caller passes one.
        /// </summary>
        private static TextBox NewTextBox(Panel parent, KeyEventHandler keyDown, MouseButtonEventHandler doubleClick)
        {
            TextBox box = NewTextBox(parent);
            if (keyDown != null)
                box.PreviewKeyDown += keyDown;
            box.PreviewMouseDoubleClick += doubleClick;
            return box;
        }

        /// <summary>
        /// An instance method because it binds the window's txtPowerS handler pair; used for the VA
        /// and power boxes of the main-frame, chassis, module and single-output power source
        /// readouts.
        /// </summary>
        private TextBox NewPowerBox(Panel parent)
        {
            return NewTextBox(parent, txtPowerS_PreviewKeyDown, txtPowerS_PreviewMouseDoubleClick);
        }

        /// <summary>
        /// Fixed 12 by 12 size with a gray outline and no fill set here.
        /// </summary>
        private static Ellipse NewLed(Panel parent)
        {
            return Place(parent, new Ellipse { Width = 12, Height = 12, Stroke = Brushes.Gray });
        }

        private static Button NewButton(Panel parent, string content, RoutedEventHandler click)
        {
            Button button = Place(parent, new Button { Content = content });
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Adds a right-button handler on top of Click; the +, -, SHORT, OPP and OCP buttons are
        /// built this way.
        /// </summary>
        private static Button NewButton(Panel parent, string content, RoutedEventHandler click, MouseButtonEventHandler rightDown)
        {
            Button button = NewButton(parent, content, click);
            button.MouseRightButtonDown += rightDown;
            return button;
        }

        /// <summary>
        /// Content is the state number as text, e.g. state 7 shows "7". Every state button raises
        /// the shared rBtnState_Click.
        /// </summary>
        private RadioButton NewStateButton(Panel parent, int state)
        {
            RadioButton button = Place(parent, new RadioButton { Content = state.ToString() });
            button.Click += rBtnState_Click;
            return button;
        }

        /// <summary>
        /// Creates the slot's outer Grid in parent and puts the readout UniformGrid in its row 0;
        /// callers add later rows to the returned Grid. The nine readout children fill a
        /// UniformGrid with no Rows or Columns set, which becomes 3 by 3 filled left to right.
        /// Model, volt and current form the first row, VA, VA unit and power the second, and power
        /// unit, mode and remote the third.
        /// </summary>
        private Grid AddModuleDisplay(Panel parent, out UniformGrid display, out Label model, out TextBox volt, out TextBox curr,
            out TextBox va, out Label vaUnit, out TextBox power, out Label powerUnit, out Label mode, out Label remote)
        {
            Grid module = NewGrid(parent);
            display = Place(module, new UniformGrid());
            model = NewLabel(display);
            volt = NewTextBox(display);
            curr = NewTextBox(display);
            va = NewPowerBox(display);
            vaUnit = NewLabel(display);
            power = NewPowerBox(display);
            powerUnit = NewLabel(display);
            mode = NewLabel(display);
            remote = NewLabel(display);
            return module;
        }

        /// <summary>
        /// Eleven controls in fixed order. With a Grid parent each takes its own row, so row order
        /// equals this call order. The + and - buttons also share btnIncDec_MouseRightButtonDown
        /// for the right button besides their own Click handlers.
        /// </summary>
        private void AddModuleControls(Panel parent, out Button mode, out Button preset, out Button load, out Button limit,
            out Button level, out Ellipse levelLed, out Button settings, out Button increment, out Button sense,
            out Ellipse senseLed, out Button decrement)
        {
            mode = NewButton(parent, "MODE", btnMODE_Click);
            preset = NewButton(parent, "PRESET", btnPreset_Click);
            load = NewButton(parent, "LOAD", btnLOAD_Click);
            limit = NewButton(parent, "LIMIT", btnLimit_Click);
            level = NewButton(parent, "LEVEL", btnLEVEL_Click);
            levelLed = NewLed(parent);
            settings = NewButton(parent, "SETTINGS", btnLoadSettings_Click);
            increment = NewButton(parent, "+", btnIncrement_Click, btnIncDec_MouseRightButtonDown);
            sense = NewButton(parent, "SENSE", btnSense_Click);
            senseLed = NewLed(parent);
            decrement = NewButton(parent, "-", btnDecrement_Click, btnIncDec_MouseRightButtonDown);
        }

        /// <summary>
        /// Places twenty-one children in fixed order. Two buttons read LEVEL and both raise
        /// btnLEVEL_Click; SHORT, OPP and START/STOP each appear twice with the same handlers. Only
        /// the first START/STOP is returned. Buttons not returned through an out parameter never
        /// reach a field, so RegisterControlNames leaves their Name empty.
        /// </summary>
        private void AddChassisControls(Panel parent, out Button mode, out Button config, out Button preset, out Button startStop,
            out Button load, out Button levelToggle, out Button limit, out Button level, out Ellipse levelLed, out Button settings,
            out Button increment, out Button sense, out Ellipse rangeLed, out Button decrement)
        {
            mode = NewButton(parent, "MODE", btnMODE_Click);
            config = NewButton(parent, "CONFIG", btnConfig_Click);
            preset = NewButton(parent, "PRESET", btnPreset_Click);
            startStop = NewButton(parent, "START/STOP", btnStartStop_Click);
            load = NewButton(parent, "LOAD", btnLOAD_Click);
            levelToggle = NewButton(parent, "LEVEL", btnLEVEL_Click);
            limit = NewButton(parent, "LIMIT", btnLimit_Click);
            NewButton(parent, "SHORT", btnShort_Click, btnShort_MouseRightButtonDown);
            NewButton(parent, "OPP", btnOPP_Click, btnOPP_MouseRightButtonDown);
            NewButton(parent, "OCP", btnOCP_Click, btnOCP_MouseRightButtonDown);
            level = NewButton(parent, "LEVEL", btnLEVEL_Click);
            levelLed = NewLed(parent);
            settings = NewButton(parent, "SETTINGS", btnLoadSettings_Click);
            NewButton(parent, "DYN", btnDYNsetting_Click);
            increment = NewButton(parent, "+", btnIncrement_Click, btnIncDec_MouseRightButtonDown);
            NewButton(parent, "SHORT", btnShort_Click, btnShort_MouseRightButtonDown);
            NewButton(parent, "OPP", btnOPP_Click, btnOPP_MouseRightButtonDown);
            sense = NewButton(parent, "SENSE", btnSense_Click);
            rangeLed = NewLed(parent);
            decrement = NewButton(parent, "-", btnDecrement_Click, btnIncDec_MouseRightButtonDown);
            NewButton(parent, "START/STOP", btnStartStop_Click);
        }

        /// <summary>
        /// IsEditable lets text be typed into the combo as well as picked. Both its selection
        /// changes and previewed keys reach window handlers. The combo, Send button and TextBlock
        /// go into parent in that order, so a Grid parent gives them three consecutive rows.
        /// </summary>
        private void AddCommandLine(Panel parent, out ComboBox commandLine, out Button writeRead, out TextBlock receive)
        {
            commandLine = Place(parent, new ComboBox { IsEditable = true });
            commandLine.SelectionChanged += comboCmdLine_SelectionChanged;
            commandLine.PreviewKeyDown += comboCmdLine_PreviewKeyDown;
            writeRead = NewButton(parent, "Send", WriteReadCommands_Click);
            receive = Place(parent, new TextBlock());
        }

        /// <summary>
        /// Builds a module tab's interactive grid with eight rows: test file box, Open, Notepad,
        /// Run, Stop, then the three command-line controls from AddCommandLine. The Notepad button
        /// raises LaunchNotepad_Click but is not returned.
        /// </summary>
        private Grid AddInteractive(Panel parent, out TextBox testFile, out Button openTestFile, out Button runMacro,
            out Button stopLoop, out ComboBox commandLine, out Button writeRead, out TextBlock receive)
        {
            Grid grid = NewGrid(parent);
            testFile = NewTextBox(grid, null, txtSimPsCurrClear_PreviewMouseDoubleClick);
            openTestFile = NewButton(grid, "Open", OpenTestFile_Click);
            NewButton(grid, "Notepad", LaunchNotepad_Click);
            runMacro = NewButton(grid, "Run", RunCommandMacro_Click);
            stopLoop = NewButton(grid, "Stop", btnAbortLoop_Click);
            AddCommandLine(grid, out commandLine, out writeRead, out receive);
            return grid;
        }

        /// <summary>
        /// Only the plotter is placed in the chart grid, so the returned grid has exactly one row
        /// and the caller's log rows start at row 1. The axis, header and titles are added to the
        /// plotter's own Children, where the plotter lays them out.
        /// </summary>
        private Grid AddChart(Panel parent, out D3.ChartPlotter plotter, out D3.Charts.HorizontalDateTimeAxis dateAxis,
            out D3.Header header, out D3.VerticalAxisTitle powerLegend, out D3.VerticalAxisTitle vaLegend,
            out D3.VerticalAxisTitle currentLegend, out D3.VerticalAxisTitle voltageLegend, out D3.HorizontalAxisTitle hAxis)
        {
            Grid chart = NewGrid(parent);
            plotter = Place(chart, new D3.ChartPlotter());
            dateAxis = new D3.Charts.HorizontalDateTimeAxis();
            plotter.Children.Add(dateAxis);
            header = new D3.Header();
            plotter.Children.Add(header);
            powerLegend = new D3.VerticalAxisTitle();
            plotter.Children.Add(powerLegend);
            vaLegend = new D3.VerticalAxisTitle();
            plotter.Children.Add(vaLegend);
            currentLegend = new D3.VerticalAxisTitle();
            plotter.Children.Add(currentLegend);
            voltageLegend = new D3.VerticalAxisTitle();
            plotter.Children.Add(voltageLegend);
            hAxis = new D3.HorizontalAxisTitle();
            plotter.Children.Add(hAxis);
            return chart;
        }

        /// <summary>
        /// Each log row is itself a Grid, so Place stacks its five controls into rows 0 to 4: Log,
        /// interval, colour, path and "...". The colour combo starts with no items here.
        /// </summary>
        private Grid AddLogRow(Panel parent, out CheckBox logToFile, out TextBox interval, out ComboBox chartColor,
            out TextBox pathFileName, out Button fileOpen)
        {
            Grid row = NewGrid(parent);
            logToFile = Place(row, new CheckBox { Content = "Log" });
            logToFile.Click += logDataToFile_Click;
            interval = NewTextBox(row, txtCurrSet_PreviewKeyDown, txtSimPsCurrClear_PreviewMouseDoubleClick);
            chartColor = Place(row, new ComboBox());
            chartColor.SelectionChanged += ComboSelectColor_SelectionChanged;
            pathFileName = NewTextBox(row, txtCurrSet_PreviewKeyDown, txtSimPsCurrClear_PreviewMouseDoubleClick);
            fileOpen = NewButton(row, "...", dataFileBrowse_Click);
            return row;
        }

        /// <summary>
        /// Builds the five-control row, then adds the toggle-channel combo as row 5 of the same
        /// grid. DropDownClosed is raised whenever the list closes, even when the selection did not
        /// change.
        /// </summary>
        private Grid AddLogRow(Panel parent, out CheckBox logToFile, out TextBox interval, out ComboBox chartColor,
            out TextBox pathFileName, out Button fileOpen, out ComboBox toggleChannel)
        {
            Grid row = AddLogRow(parent, out logToFile, out interval, out chartColor, out pathFileName, out fileOpen);
            toggleChannel = Place(row, new ComboBox());
            toggleChannel.DropDownClosed += ComboToggleChan_DropDownClosed;
            return row;
        }

        /// <summary>
        /// Five children in a UniformGrid with no Rows or Columns set become a 3 by 3 layout.
        /// Model, volt and current fill the first row, power and its unit the second, and the third
        /// row is empty.
        /// </summary>
        private UniformGrid AddSourceDisplay(Panel parent, out Label model, out TextBox volt, out TextBox curr,
            out TextBox power, out Label powerUnit)
        {
            UniformGrid display = Place(parent, new UniformGrid());
            model = NewLabel(display);
            volt = NewTextBox(display);
            curr = NewTextBox(display);
            power = NewPowerBox(display);
            powerUnit = NewLabel(display);
            return display;
        }

        /// <summary>
        /// Nine children fill a 3 by 3 UniformGrid: model, voltA and voltB; currA, currB and
        /// powerA; then unitA, powerB and unitB. The A and B power boxes use their own handler
        /// pairs instead of NewPowerBox's txtPowerS pair.
        /// </summary>
        private UniformGrid AddDualSourceDisplay(Panel parent, out Label model, out TextBox voltA, out TextBox voltB,
            out TextBox currA, out TextBox currB, out TextBox powerA, out Label powerUnitA, out TextBox powerB, out Label powerUnitB)
        {
            UniformGrid display = Place(parent, new UniformGrid());
            model = NewLabel(display);
            voltA = NewTextBox(display);
            voltB = NewTextBox(display);
            currA = NewTextBox(display);
            currB = NewTextBox(display);
            powerA = NewTextBox(display, txtPowerDA_PreviewKeyDown, txtPowerDA_PreviewMouseDoubleClick);
            powerUnitA = NewLabel(display);
            powerB = NewTextBox(display, txtPowerDB_PreviewKeyDown, txtPowerDB_PreviewMouseDoubleClick);
            powerUnitB = NewLabel(display);
            return display;
        }

        /// <summary>
        /// The voltage entry uses txtVoltSet_PreviewKeyDown with txtSimPsVoltClear. The current
        /// entry uses the txtCurrSet and txtSimPsCurrClear pair that the measurement log rows
        /// share. The four controls stack into rows 0 to 3.
        /// </summary>
        private Grid AddSourceSettings(Panel parent, out TextBox volt, out Button voltSet, out TextBox curr, out Button currSet)
        {
            Grid settings = NewGrid(parent);
            volt = NewTextBox(settings, txtVoltSet_PreviewKeyDown, txtSimPsVoltClear_PreviewMouseDoubleClick);
            voltSet = NewButton(settings, "Set V", pSbtnVoltSet_Click);
            curr = NewTextBox(settings, txtCurrSet_PreviewKeyDown, txtSimPsCurrClear_PreviewMouseDoubleClick);
            currSet = NewButton(settings, "Set I", pSbtnCurrSet_Click);
            return settings;
        }
        #endregion LAYOUT_HELPERS
    }
}
