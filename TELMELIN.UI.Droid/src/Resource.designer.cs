#pragma warning disable 1591

namespace TELMELIN.UI.Droid
{
	// Aus den ressourcen des Anwendung generierte Klasse
	public partial class Resource
	{
		public partial class Dimension
		{
			// aapt resource value: 0x7f070000
			public const int bigmargin = 2131165184;

			// aapt resource value: 0x7f070001
			public const int padding_large = 2131165185;

			// aapt resource value: 0x7f070002
			public const int padding_small = 2131165186;

			// aapt resource value: 0x7f070003
			public const int padding_smaller = 2131165187;

			// aapt resource value: 0x7f070004
			public const int text_size_list = 2131165188;

			// aapt resource value: 0x7f070005
			public const int text_size_medium = 2131165189;

			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Dimension()
			{
			}
		}

		public partial class Drawable
		{
			// aapt resource value: 0x7f080000
			public const int base_ic_download_48dp = 2131230720;

			// aapt resource value: 0x7f080001
			public const int baseline_arrow_back_24 = 2131230721;

			// aapt resource value: 0x7f080002
			public const int close = 2131230722;

			// aapt resource value: 0x7f080003
			public const int file = 2131230723;

			// aapt resource value: 0x7f080004
			public const int icon = 2131230724;

			// aapt resource value: 0x7f080005
			public const int loadparam = 2131230725;

			// aapt resource value: 0x7f080006
			public const int top = 2131230726;

			// aapt resource value: 0x7f080007
			public const int whitepage = 2131230727;

			// aapt resource value: 0x7f080008
			public const int yellowfolder = 2131230728;

			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable()
			{
			}
		}

		public partial class Id
		{
			// aapt resource value: 0x7f0a0000
			public const int NavigationFragment = 2131361792;

			// aapt resource value: 0x7f0a0001
			public const int action_file = 2131361793;

			// aapt resource value: 0x7f0a0002
			public const int base_button_schemaoption_viewingdirection = 2131361794;

			// aapt resource value: 0x7f0a0003
			public const int bottomnavigation = 2131361795;

			// aapt resource value: 0x7f0a0004
			public const int btCancel = 2131361796;

			// aapt resource value: 0x7f0a0005
			public const int btOk = 2131361797;

			// aapt resource value: 0x7f0a0006
			public const int buttonCancel = 2131361798;

			// aapt resource value: 0x7f0a0007
			public const int buttonExternalStorage = 2131361799;

			// aapt resource value: 0x7f0a0008
			public const int buttonOk = 2131361800;

			// aapt resource value: 0x7f0a0009
			public const int buttonok = 2131361801;

			// aapt resource value: 0x7f0a000a
			public const int buttonterminalescape = 2131361802;

			// aapt resource value: 0x7f0a000b
			public const int buttonterminalreturn = 2131361803;

			// aapt resource value: 0x7f0a000c
			public const int col0 = 2131361804;

			// aapt resource value: 0x7f0a000d
			public const int col1 = 2131361805;

			// aapt resource value: 0x7f0a000e
			public const int col2 = 2131361806;

			// aapt resource value: 0x7f0a000f
			public const int col3 = 2131361807;

			// aapt resource value: 0x7f0a0010
			public const int col4 = 2131361808;

			// aapt resource value: 0x7f0a0011
			public const int col5 = 2131361809;

			// aapt resource value: 0x7f0a0012
			public const int col6 = 2131361810;

			// aapt resource value: 0x7f0a0013
			public const int connectionselectiontextview = 2131361811;

			// aapt resource value: 0x7f0a0014
			public const int dialog_checklist_value_button_cancel = 2131361812;

			// aapt resource value: 0x7f0a0015
			public const int dialog_checklist_value_button_ok = 2131361813;

			// aapt resource value: 0x7f0a0016
			public const int dialog_checklist_value_radio_items = 2131361814;

			// aapt resource value: 0x7f0a0017
			public const int drawerlayout = 2131361815;

			// aapt resource value: 0x7f0a0018
			public const int editValue = 2131361816;

			// aapt resource value: 0x7f0a0019
			public const int floatingactionbutton = 2131361817;

			// aapt resource value: 0x7f0a001a
			public const int floatingactionmenu = 2131361818;

			// aapt resource value: 0x7f0a001b
			public const int footer_navigationitem_mode_schema = 2131361819;

			// aapt resource value: 0x7f0a001c
			public const int getparameters_button_getparameters = 2131361820;

			// aapt resource value: 0x7f0a001d
			public const int getparameters_toolbar_disconnect = 2131361821;

			// aapt resource value: 0x7f0a001e
			public const int grpItems = 2131361822;

			// aapt resource value: 0x7f0a001f
			public const int imageItem = 2131361823;

			// aapt resource value: 0x7f0a0020
			public const int imgIcon = 2131361824;

			// aapt resource value: 0x7f0a0021
			public const int language = 2131361825;

			// aapt resource value: 0x7f0a0022
			public const int layContent = 2131361826;

			// aapt resource value: 0x7f0a0023
			public const int listDirs = 2131361827;

			// aapt resource value: 0x7f0a0024
			public const int listItems = 2131361828;

			// aapt resource value: 0x7f0a0025
			public const int lvwItems = 2131361829;

			// aapt resource value: 0x7f0a0026
			public const int nav_area_footer_host = 2131361830;

			// aapt resource value: 0x7f0a0027
			public const int nav_area_host = 2131361831;

			// aapt resource value: 0x7f0a0028
			public const int navigation_communication = 2131361832;

			// aapt resource value: 0x7f0a0029
			public const int navigation_data = 2131361833;

			// aapt resource value: 0x7f0a002a
			public const int navigation_help_info = 2131361834;

			// aapt resource value: 0x7f0a002b
			public const int navigation_measurement = 2131361835;

			// aapt resource value: 0x7f0a002c
			public const int navigation_modemeasurement = 2131361836;

			// aapt resource value: 0x7f0a002d
			public const int navigation_modeschema = 2131361837;

			// aapt resource value: 0x7f0a002e
			public const int navigation_options = 2131361838;

			// aapt resource value: 0x7f0a002f
			public const int navigation_overview = 2131361839;

			// aapt resource value: 0x7f0a0030
			public const int navigation_profile = 2131361840;

			// aapt resource value: 0x7f0a0031
			public const int navigation_radargun = 2131361841;

			// aapt resource value: 0x7f0a0032
			public const int navigation_schema = 2131361842;

			// aapt resource value: 0x7f0a0033
			public const int navigation_schemainfo = 2131361843;

			// aapt resource value: 0x7f0a0034
			public const int navigation_view = 2131361844;

			// aapt resource value: 0x7f0a0035
			public const int protocol_maxcommands = 2131361845;

			// aapt resource value: 0x7f0a0036
			public const int protocol_maxlength = 2131361846;

			// aapt resource value: 0x7f0a0037
			public const int radargun_viewpager = 2131361847;

			// aapt resource value: 0x7f0a0038
			public const int savefile_buttoncancel = 2131361848;

			// aapt resource value: 0x7f0a0039
			public const int savefile_buttonexternalstorage = 2131361849;

			// aapt resource value: 0x7f0a003a
			public const int savefile_buttonok = 2131361850;

			// aapt resource value: 0x7f0a003b
			public const int savefile_listitems = 2131361851;

			// aapt resource value: 0x7f0a003c
			public const int savefile_textfiledirectory = 2131361852;

			// aapt resource value: 0x7f0a003d
			public const int savefile_textfilename = 2131361853;

			// aapt resource value: 0x7f0a003e
			public const int station_button_gotoradargun = 2131361854;

			// aapt resource value: 0x7f0a003f
			public const int station_linearlayout_label = 2131361855;

			// aapt resource value: 0x7f0a0040
			public const int stations_toolbar_new = 2131361856;

			// aapt resource value: 0x7f0a0041
			public const int terminalcommand = 2131361857;

			// aapt resource value: 0x7f0a0042
			public const int textFileDirectory = 2131361858;

			// aapt resource value: 0x7f0a0043
			public const int textFileName = 2131361859;

			// aapt resource value: 0x7f0a0044
			public const int textItem = 2131361860;

			// aapt resource value: 0x7f0a0045
			public const int textNoItems = 2131361861;

			// aapt resource value: 0x7f0a0046
			public const int textOpenFileListEmpty = 2131361862;

			// aapt resource value: 0x7f0a0047
			public const int textUnit = 2131361863;

			// aapt resource value: 0x7f0a0048
			public const int text_buttoncancel = 2131361864;

			// aapt resource value: 0x7f0a0049
			public const int text_buttonok = 2131361865;

			// aapt resource value: 0x7f0a004a
			public const int text_editvalue = 2131361866;

			// aapt resource value: 0x7f0a004b
			public const int textterminal = 2131361867;

			// aapt resource value: 0x7f0a004c
			public const int togSort = 2131361868;

			// aapt resource value: 0x7f0a004d
			public const int toolbar = 2131361869;

			// aapt resource value: 0x7f0a004e
			public const int toolbar_dialog = 2131361870;

			// aapt resource value: 0x7f0a004f
			public const int tvwLabel = 2131361871;

			// aapt resource value: 0x7f0a0050
			public const int valuedialogtxt = 2131361872;

			// aapt resource value: 0x7f0a0051
			public const int velocity = 2131361873;

			// aapt resource value: 0x7f0a0052
			public const int communication_progressbar = 2131361874;

			// aapt resource value: 0x7f0a0053
			public const int communication_text_job = 2131361875;

			// aapt resource value: 0x7f0a0054
			public const int communication_text_progressinfo = 2131361876;

			// aapt resource value: 0x7f0a0055
			public const int radargun_button_spectrumbackward = 2131361877;

			// aapt resource value: 0x7f0a0056
			public const int radargun_button_spectrumforward = 2131361878;

			// aapt resource value: 0x7f0a0057
			public const int radargun_button_spectrumskipbackward = 2131361879;

			// aapt resource value: 0x7f0a0058
			public const int radargun_button_spectrumskipforward = 2131361880;

			// aapt resource value: 0x7f0a0059
			public const int radargun_button_startmeasurement = 2131361881;

			// aapt resource value: 0x7f0a005a
			public const int radargun_text_measurementduration = 2131361882;

			// aapt resource value: 0x7f0a005b
			public const int radargun_text_oppositedirection = 2131361883;

			// aapt resource value: 0x7f0a005c
			public const int radargun_text_quality = 2131361884;

			// aapt resource value: 0x7f0a005d
			public const int radargun_text_spectrumcount = 2131361885;

			// aapt resource value: 0x7f0a005e
			public const int radargun_text_spectrumindex = 2131361886;

			// aapt resource value: 0x7f0a005f
			public const int radargun_text_supplyvoltage = 2131361887;

			// aapt resource value: 0x7f0a0060
			public const int radargun_text_timewaited = 2131361888;

			// aapt resource value: 0x7f0a0061
			public const int radargun_text_velocity = 2131361889;

			// aapt resource value: 0x7f0a0062
			public const int info_text_assemblycopyright = 2131361890;

			// aapt resource value: 0x7f0a0063
			public const int info_text_assemblyname = 2131361891;

			// aapt resource value: 0x7f0a0064
			public const int info_text_assemblyversion = 2131361892;

			// aapt resource value: 0x7f0a0065
			public const int info_text_authorizationtype = 2131361893;

			// aapt resource value: 0x7f0a0066
			public const int info_text_documentdirectory = 2131361894;

			// aapt resource value: 0x7f0a0067
			public const int info_text_externalstoragedirectory = 2131361895;

			// aapt resource value: 0x7f0a0068
			public const int info_text_framework = 2131361896;

			// aapt resource value: 0x7f0a0069
			public const int info_text_installationversion = 2131361897;

			// aapt resource value: 0x7f0a006a
			public const int info_text_logdirectory = 2131361898;

			// aapt resource value: 0x7f0a006b
			public const int info_text_operatingsystem = 2131361899;

			// aapt resource value: 0x7f0a006c
			public const int info_text_operatingsystemplatform = 2131361900;

			// aapt resource value: 0x7f0a006d
			public const int info_text_operatingsystemtype = 2131361901;

			// aapt resource value: 0x7f0a006e
			public const int info_text_operatingsystemversion = 2131361902;

			// aapt resource value: 0x7f0a006f
			public const int info_text_programdirectory = 2131361903;

			// aapt resource value: 0x7f0a0070
			public const int info_text_username = 2131361904;

			// aapt resource value: 0x7f0a0140
			public const int schemainfo_viewpager = 2131362112;

			// aapt resource value: 0x7f0a0141
			public const int schemainfo_text_device = 2131362113;

			// aapt resource value: 0x7f0a0142
			public const int schemainfo_text_devicetype = 2131362114;

			// aapt resource value: 0x7f0a0143
			public const int schemainfo_text_deviceclass = 2131362115;

			// aapt resource value: 0x7f0a0144
			public const int schemainfo_text_serialnumber = 2131362116;

			// aapt resource value: 0x7f0a0145
			public const int schemainfo_text_softwareversion = 2131362117;

			// aapt resource value: 0x7f0a0146
			public const int schemainfo_text_hardwareversion = 2131362118;

			// aapt resource value: 0x7f0a0147
			public const int schemainfo_text_systemversion = 2131362119;

			// aapt resource value: 0x7f0a0148
			public const int schemainfo_text_setup = 2131362120;

			// aapt resource value: 0x7f0a0149
			public const int schemainfo_text_configid = 2131362121;

			// aapt resource value: 0x7f0a014a
			public const int schemainfo_text_connectionport = 2131362122;

			// aapt resource value: 0x7f0a0150
			public const int dataplot_text_channelscount = 2131362128;

			// aapt resource value: 0x7f0a0151
			public const int dataplot_text_filename = 2131362129;

			// aapt resource value: 0x7f0a0152
			public const int dataplot_text_linescount = 2131362130;

			// aapt resource value: 0x7f0a0153
			public const int dataplot_text_seriescount = 2131362131;

			// aapt resource value: 0x7f0a0154
			public const int profilelist_list_items = 2131362132;

			// aapt resource value: 0x7f0a0155
			public const int profilelist_text_title = 2131362133;

			// aapt resource value: 0x7f0a0100
			public const int error_text_header = 2131362048;

			// aapt resource value: 0x7f0a0101
			public const int error_text_messages = 2131362049;

			// aapt resource value: 0x7f0a0110
			public const int communication_text_connection = 2131362064;

			// aapt resource value: 0x7f0a0111
			public const int communication_text_socketaddress = 2131362065;

			// aapt resource value: 0x7f0a0112
			public const int communication_text_connected = 2131362066;

			// aapt resource value: 0x7f0a0113
			public const int communication_button_connect = 2131362067;

			// aapt resource value: 0x7f0a0114
			public const int communication_button_disconnect = 2131362068;

			// aapt resource value: 0x7f0a0115
			public const int communication_button_scandevices = 2131362069;

			// aapt resource value: 0x7f0a0116
			public const int communication_button_loadparamdevice = 2131362070;

			// aapt resource value: 0x7f0a0120
			public const int measurement_viewpager = 2131362080;

			// aapt resource value: 0x7f0a0121
			public const int measurement_button_requestvalues = 2131362081;

			// aapt resource value: 0x7f0a0122
			public const int schema_viewpager = 2131362082;

			// aapt resource value: 0x7f0a0123
			public const int schema_listitems = 2131362083;

			// aapt resource value: 0x7f0a0124
			public const int measurement_listitems = 2131362084;

			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{
			}
		}

		public partial class Layout
		{
			// aapt resource value: 0x7f0c0000
			public const int ComboValueDlg = 2131492864;

			// aapt resource value: 0x7f0c0001
			public const int CommandDlg = 2131492865;

			// aapt resource value: 0x7f0c0002
			public const int CommandDlg_item = 2131492866;

			// aapt resource value: 0x7f0c0003
			public const int CommandDlg_item_small = 2131492867;

			// aapt resource value: 0x7f0c0004
			public const int FilenameDlg = 2131492868;

			// aapt resource value: 0x7f0c0005
			public const int FilenameDlg_item = 2131492869;

			// aapt resource value: 0x7f0c0006
			public const int FloatValueDlg = 2131492870;

			// aapt resource value: 0x7f0c0007
			public const int dataset_data_row_item2 = 2131492871;

			// aapt resource value: 0x7f0c0008
			public const int dataset_data_row_item3 = 2131492872;

			// aapt resource value: 0x7f0c0009
			public const int dataset_data_row_item4 = 2131492873;

			// aapt resource value: 0x7f0c000a
			public const int dataset_data_row_item5 = 2131492874;

			// aapt resource value: 0x7f0c000b
			public const int dataset_data_row_item6 = 2131492875;

			// aapt resource value: 0x7f0c000c
			public const int dataset_data_row_item7 = 2131492876;

			// aapt resource value: 0x7f0c000d
			public const int dataset_data_row_item_discharge_table = 2131492877;

			// aapt resource value: 0x7f0c000e
			public const int dataset_data_row_item_with_button = 2131492878;

			// aapt resource value: 0x7f0c000f
			public const int dialog_checkbox = 2131492879;

			// aapt resource value: 0x7f0c0010
			public const int dialog_openfile = 2131492880;

			// aapt resource value: 0x7f0c0011
			public const int dialog_overlaystation = 2131492881;

			// aapt resource value: 0x7f0c0012
			public const int dialog_savefile = 2131492882;

			// aapt resource value: 0x7f0c0013
			public const int dialog_textvalue = 2131492883;

			// aapt resource value: 0x7f0c0014
			public const int dialog_valuemask = 2131492884;

			// aapt resource value: 0x7f0c0015
			public const int fragment_communicationconnect = 2131492885;

			// aapt resource value: 0x7f0c0016
			public const int fragment_communicationscan = 2131492886;

			// aapt resource value: 0x7f0c0017
			public const int fragment_communicationschema = 2131492887;

			// aapt resource value: 0x7f0c0018
			public const int fragment_navigation = 2131492888;

			// aapt resource value: 0x7f0c0019
			public const int fragment_radargun = 2131492889;

			// aapt resource value: 0x7f0c001a
			public const int fragment_radargun_startup = 2131492890;

			// aapt resource value: 0x7f0c001b
			public const int fragment_station_overview = 2131492891;

			// aapt resource value: 0x7f0c001c
			public const int homeview = 2131492892;

			// aapt resource value: 0x7f0c001d
			public const int infoview = 2131492893;

			// aapt resource value: 0x7f0c001e
			public const int optionsview = 2131492894;

			// aapt resource value: 0x7f0c001f
			public const int schema_item_button = 2131492895;

			// aapt resource value: 0x7f0c0020
			public const int schema_item_combo = 2131492896;

			// aapt resource value: 0x7f0c0021
			public const int schema_item_combolist = 2131492897;

			// aapt resource value: 0x7f0c0022
			public const int schema_item_datagrid = 2131492898;

			// aapt resource value: 0x7f0c0023
			public const int schema_item_dateedit = 2131492899;

			// aapt resource value: 0x7f0c0024
			public const int schema_item_edit = 2131492900;

			// aapt resource value: 0x7f0c0025
			public const int schema_item_file_edit = 2131492901;

			// aapt resource value: 0x7f0c0026
			public const int schema_item_label = 2131492902;

			// aapt resource value: 0x7f0c0027
			public const int schema_item_multiselect = 2131492903;

			// aapt resource value: 0x7f0c0028
			public const int schema_item_numericedit = 2131492904;

			// aapt resource value: 0x7f0c0029
			public const int schema_item_onoff = 2131492905;

			// aapt resource value: 0x7f0c002a
			public const int schema_item_picture = 2131492906;

			// aapt resource value: 0x7f0c002b
			public const int schema_item_table_header = 2131492907;

			// aapt resource value: 0x7f0c002c
			public const int schema_item_table_row = 2131492908;

			// aapt resource value: 0x7f0c002d
			public const int radargun_page = 2131492909;

			// aapt resource value: 0x7f0c0048
			public const int fragment_schemainfo = 2131492936;

			// aapt resource value: 0x7f0c0049
			public const int schemainfo_page = 2131492937;

			// aapt resource value: 0x7f0c004a
			public const int fragment_profilelist = 2131492938;

			// aapt resource value: 0x7f0c004b
			public const int profilelist_item = 2131492939;

			// aapt resource value: 0x7f0c004c
			public const int fragment_dataplot = 2131492940;

			// aapt resource value: 0x7f0c0040
			public const int dialog_error = 2131492928;

			// aapt resource value: 0x7f0c0041
			public const int fragment_communication = 2131492929;

			// aapt resource value: 0x7f0c0042
			public const int fragment_measurement = 2131492930;

			// aapt resource value: 0x7f0c0043
			public const int fragment_schema = 2131492931;

			// aapt resource value: 0x7f0c0044
			public const int schema_page = 2131492932;

			// aapt resource value: 0x7f0c0045
			public const int measurement_page = 2131492933;

			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
			}
		}

		public partial class Menu
		{
			// aapt resource value: 0x7f0d0000
			public const int menu_main = 2131558400;

			// aapt resource value: 0x7f0d0001
			public const int radargun_toolbar = 2131558401;

			// aapt resource value: 0x7f0d0002
			public const int station_overview_toolbar = 2131558402;

			// aapt resource value: 0x7f0d0003
			public const int view_navigation = 2131558403;

			// aapt resource value: 0x7f0d0004
			public const int view_toolbar_empty = 2131558404;

			// aapt resource value: 0x7f0d0005
			public const int view_toolbar_info = 2131558405;

			// aapt resource value: 0x7f0d0006
			public const int bottom_navigation = 2131558406;

			static Menu()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Menu()
			{
			}
		}

		public partial class String
		{
			// aapt resource value: 0x7f0f0000
			public const int ComboValueDialog_tag = 2131689472;

			// aapt resource value: 0x7f0f0001
			public const int DialogFragmentTag = 2131689473;

			// aapt resource value: 0x7f0f0002
			public const int FloatValueDialog_tag = 2131689474;

			// aapt resource value: 0x7f0f0003
			public const int Tag_SelectConnectionDialog = 2131689475;

			// aapt resource value: 0x7f0f0004
			public const int TextValueDialog_tag = 2131689476;

			// aapt resource value: 0x7f0f0005
			public const int Toolbar_Drawer_CloseDrawer = 2131689477;

			// aapt resource value: 0x7f0f0006
			public const int Toolbar_Drawer_OpenDrawer = 2131689478;

			// aapt resource value: 0x7f0f0007
			public const int app_name = 2131689479;

			// aapt resource value: 0x7f0f0008
			public const int dialog_numeric_digits = 2131689480;

			// aapt resource value: 0x7f0f0009
			public const int dialog_operation_date_digits = 2131689481;

			// aapt resource value: 0x7f0f000a
			public const int dialog_operation_datetime_digits = 2131689482;

			// aapt resource value: 0x7f0f000b
			public const int dialog_operation_time_digits = 2131689483;

			// aapt resource value: 0x7f0f000c
			public const int lbl_Dialog = 2131689484;

			// aapt resource value: 0x7f0f000d
			public const int opendialog = 2131689485;

			// aapt resource value: 0x7f0f000e
			public const int valuedialog = 2131689486;

			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
