#pragma warning disable 1591

namespace Fenrolix.Droid {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource {
        
        public class Id {
            
            // aapt resource value: 0x7f0d001d
            public const int MvvmCrossTagId = 2131558429;
            
            // aapt resource value: 0x7f0d001e
            public const int MvxBindingTagUnique = 2131558430;
            
            // aapt resource value: 0x7f0d004c
            public const int ALT = 2131558476;
            
            // aapt resource value: 0x7f0d0190
            public const int BlueButton = 2131558800;
            
            // aapt resource value: 0x7f0d004d
            public const int CTRL = 2131558477;
            
            // aapt resource value: 0x7f0d0192
            public const int DarkGrayButton = 2131558802;
            
            // aapt resource value: 0x7f0d004e
            public const int FUNCTION = 2131558478;
            
            // aapt resource value: 0x7f0d0191
            public const int GrayButton = 2131558801;
            
            // aapt resource value: 0x7f0d004f
            public const int META = 2131558479;
            
            // aapt resource value: 0x7f0d0050
            public const int SHIFT = 2131558480;
            
            // aapt resource value: 0x7f0d0051
            public const int SYM = 2131558481;
            
            // aapt resource value: 0x7f0d01e9
            public const int action0 = 2131558889;
            
            // aapt resource value: 0x7f0d0090
            public const int action_bar = 2131558544;
            
            // aapt resource value: 0x7f0d0001
            public const int action_bar_activity_content = 2131558401;
            
            // aapt resource value: 0x7f0d008f
            public const int action_bar_container = 2131558543;
            
            // aapt resource value: 0x7f0d008b
            public const int action_bar_root = 2131558539;
            
            // aapt resource value: 0x7f0d0002
            public const int action_bar_spinner = 2131558402;
            
            // aapt resource value: 0x7f0d006f
            public const int action_bar_subtitle = 2131558511;
            
            // aapt resource value: 0x7f0d006e
            public const int action_bar_title = 2131558510;
            
            // aapt resource value: 0x7f0d01e6
            public const int action_container = 2131558886;
            
            // aapt resource value: 0x7f0d0091
            public const int action_context_bar = 2131558545;
            
            // aapt resource value: 0x7f0d01ed
            public const int action_divider = 2131558893;
            
            // aapt resource value: 0x7f0d01e7
            public const int action_image = 2131558887;
            
            // aapt resource value: 0x7f0d0003
            public const int action_menu_divider = 2131558403;
            
            // aapt resource value: 0x7f0d0004
            public const int action_menu_presenter = 2131558404;
            
            // aapt resource value: 0x7f0d008d
            public const int action_mode_bar = 2131558541;
            
            // aapt resource value: 0x7f0d008c
            public const int action_mode_bar_stub = 2131558540;
            
            // aapt resource value: 0x7f0d0070
            public const int action_mode_close_button = 2131558512;
            
            // aapt resource value: 0x7f0d01e8
            public const int action_text = 2131558888;
            
            // aapt resource value: 0x7f0d01f6
            public const int actions = 2131558902;
            
            // aapt resource value: 0x7f0d0071
            public const int activity_chooser_view_content = 2131558513;
            
            // aapt resource value: 0x7f0d0041
            public const int @add = 2131558465;
            
            // aapt resource value: 0x7f0d001f
            public const int adjust_height = 2131558431;
            
            // aapt resource value: 0x7f0d0020
            public const int adjust_width = 2131558432;
            
            // aapt resource value: 0x7f0d0084
            public const int alertTitle = 2131558532;
            
            // aapt resource value: 0x7f0d0066
            public const int @all = 2131558502;
            
            // aapt resource value: 0x7f0d0052
            public const int always = 2131558482;
            
            // aapt resource value: 0x7f0d006a
            public const int @async = 2131558506;
            
            // aapt resource value: 0x7f0d0025
            public const int auto = 2131558437;
            
            // aapt resource value: 0x7f0d0033
            public const int automatic = 2131558451;
            
            // aapt resource value: 0x7f0d00a0
            public const int backgroundImage = 2131558560;
            
            // aapt resource value: 0x7f0d0049
            public const int beginning = 2131558473;
            
            // aapt resource value: 0x7f0d006b
            public const int blocking = 2131558507;
            
            // aapt resource value: 0x7f0d0201
            public const int bntCancelRequest = 2131558913;
            
            // aapt resource value: 0x7f0d019f
            public const int bntGoForm = 2131558815;
            
            // aapt resource value: 0x7f0d002d
            public const int bottom = 2131558445;
            
            // aapt resource value: 0x7f0d00a3
            public const int bottomMenuContainer = 2131558563;
            
            // aapt resource value: 0x7f0d002b
            public const int box_count = 2131558443;
            
            // aapt resource value: 0x7f0d0160
            public const int btnBack = 2131558752;
            
            // aapt resource value: 0x7f0d00a5
            public const int btnBottomMenuImgWhere = 2131558565;
            
            // aapt resource value: 0x7f0d00ac
            public const int btnBottomMenuMyPicks = 2131558572;
            
            // aapt resource value: 0x7f0d0170
            public const int btnCancel = 2131558768;
            
            // aapt resource value: 0x7f0d00d2
            public const int btnEmailCancel = 2131558610;
            
            // aapt resource value: 0x7f0d00d3
            public const int btnEmailOk = 2131558611;
            
            // aapt resource value: 0x7f0d0145
            public const int btnFlightCar = 2131558725;
            
            // aapt resource value: 0x7f0d0143
            public const int btnFlightHotel = 2131558723;
            
            // aapt resource value: 0x7f0d0144
            public const int btnFlightHotelCar = 2131558724;
            
            // aapt resource value: 0x7f0d00d5
            public const int btnHamburger = 2131558613;
            
            // aapt resource value: 0x7f0d011d
            public const int btnMultiCity = 2131558685;
            
            // aapt resource value: 0x7f0d0133
            public const int btnMultiCityMinus = 2131558707;
            
            // aapt resource value: 0x7f0d0132
            public const int btnMultiCityPlus = 2131558706;
            
            // aapt resource value: 0x7f0d0175
            public const int btnNoThanks = 2131558773;
            
            // aapt resource value: 0x7f0d011e
            public const int btnOneWay = 2131558686;
            
            // aapt resource value: 0x7f0d0164
            public const int btnRate0 = 2131558756;
            
            // aapt resource value: 0x7f0d0165
            public const int btnRate1 = 2131558757;
            
            // aapt resource value: 0x7f0d016e
            public const int btnRate10 = 2131558766;
            
            // aapt resource value: 0x7f0d0166
            public const int btnRate2 = 2131558758;
            
            // aapt resource value: 0x7f0d0167
            public const int btnRate3 = 2131558759;
            
            // aapt resource value: 0x7f0d0168
            public const int btnRate4 = 2131558760;
            
            // aapt resource value: 0x7f0d0169
            public const int btnRate5 = 2131558761;
            
            // aapt resource value: 0x7f0d016a
            public const int btnRate6 = 2131558762;
            
            // aapt resource value: 0x7f0d016b
            public const int btnRate7 = 2131558763;
            
            // aapt resource value: 0x7f0d016c
            public const int btnRate8 = 2131558764;
            
            // aapt resource value: 0x7f0d016d
            public const int btnRate9 = 2131558765;
            
            // aapt resource value: 0x7f0d0173
            public const int btnRateItNow = 2131558771;
            
            // aapt resource value: 0x7f0d0174
            public const int btnRemindLater = 2131558772;
            
            // aapt resource value: 0x7f0d011c
            public const int btnRoundtrip = 2131558684;
            
            // aapt resource value: 0x7f0d00de
            public const int btnSearch = 2131558622;
            
            // aapt resource value: 0x7f0d00dd
            public const int btnSearchClear = 2131558621;
            
            // aapt resource value: 0x7f0d0171
            public const int btnSend = 2131558769;
            
            // aapt resource value: 0x7f0d002c
            public const int button = 2131558444;
            
            // aapt resource value: 0x7f0d0077
            public const int buttonPanel = 2131558519;
            
            // aapt resource value: 0x7f0d01ea
            public const int cancel_action = 2131558890;
            
            // aapt resource value: 0x7f0d00b4
            public const int cancel_button = 2131558580;
            
            // aapt resource value: 0x7f0d00eb
            public const int carScrollContainer = 2131558635;
            
            // aapt resource value: 0x7f0d0106
            public const int cbChildSeat = 2131558662;
            
            // aapt resource value: 0x7f0d0105
            public const int cbInfantSeat = 2131558661;
            
            // aapt resource value: 0x7f0d0109
            public const int cbNavigationSystem = 2131558665;
            
            // aapt resource value: 0x7f0d0119
            public const int cbOverFiftyFive = 2131558681;
            
            // aapt resource value: 0x7f0d00f0
            public const int cbReturnDiffLocation = 2131558640;
            
            // aapt resource value: 0x7f0d0107
            public const int cbSkiRack = 2131558663;
            
            // aapt resource value: 0x7f0d0108
            public const int cbSnowChains = 2131558664;
            
            // aapt resource value: 0x7f0d0030
            public const int center = 2131558448;
            
            // aapt resource value: 0x7f0d005c
            public const int center_horizontal = 2131558492;
            
            // aapt resource value: 0x7f0d005d
            public const int center_vertical = 2131558493;
            
            // aapt resource value: 0x7f0d00d0
            public const int checkBoxDontShow = 2131558608;
            
            // aapt resource value: 0x7f0d0129
            public const int checkBoxNonStop = 2131558697;
            
            // aapt resource value: 0x7f0d0087
            public const int checkbox = 2131558535;
            
            // aapt resource value: 0x7f0d01f2
            public const int chronometer = 2131558898;
            
            // aapt resource value: 0x7f0d0062
            public const int clip_horizontal = 2131558498;
            
            // aapt resource value: 0x7f0d0063
            public const int clip_vertical = 2131558499;
            
            // aapt resource value: 0x7f0d0053
            public const int collapseActionView = 2131558483;
            
            // aapt resource value: 0x7f0d00b8
            public const int com_facebook_body_frame = 2131558584;
            
            // aapt resource value: 0x7f0d00ba
            public const int com_facebook_button_xout = 2131558586;
            
            // aapt resource value: 0x7f0d00b3
            public const int com_facebook_device_auth_instructions = 2131558579;
            
            // aapt resource value: 0x7f0d00b0
            public const int com_facebook_fragment_container = 2131558576;
            
            // aapt resource value: 0x7f0d00b5
            public const int com_facebook_login_activity_progress_bar = 2131558581;
            
            // aapt resource value: 0x7f0d00b6
            public const int com_facebook_smart_instructions_0 = 2131558582;
            
            // aapt resource value: 0x7f0d00b7
            public const int com_facebook_smart_instructions_or = 2131558583;
            
            // aapt resource value: 0x7f0d00bc
            public const int com_facebook_tooltip_bubble_view_bottom_pointer = 2131558588;
            
            // aapt resource value: 0x7f0d00bb
            public const int com_facebook_tooltip_bubble_view_text_body = 2131558587;
            
            // aapt resource value: 0x7f0d00b9
            public const int com_facebook_tooltip_bubble_view_top_pointer = 2131558585;
            
            // aapt resource value: 0x7f0d00b1
            public const int confirmation_code = 2131558577;
            
            // aapt resource value: 0x7f0d00bf
            public const int container = 2131558591;
            
            // aapt resource value: 0x7f0d0163
            public const int containerButtons = 2131558755;
            
            // aapt resource value: 0x7f0d00af
            public const int containerCalendar = 2131558575;
            
            // aapt resource value: 0x7f0d00ea
            public const int containerPersistentQuery = 2131558634;
            
            // aapt resource value: 0x7f0d01ff
            public const int containerProgressBar = 2131558911;
            
            // aapt resource value: 0x7f0d020a
            public const int containerSlideMenu = 2131558922;
            
            // aapt resource value: 0x7f0d0209
            public const int containerSlideMenuBg = 2131558921;
            
            // aapt resource value: 0x7f0d007a
            public const int contentPanel = 2131558522;
            
            // aapt resource value: 0x7f0d009f
            public const int content_frame = 2131558559;
            
            // aapt resource value: 0x7f0d00c0
            public const int coordinator = 2131558592;
            
            // aapt resource value: 0x7f0d010a
            public const int cruiseScrollContainer = 2131558666;
            
            // aapt resource value: 0x7f0d0200
            public const int ctrlProgressBar = 2131558912;
            
            // aapt resource value: 0x7f0d0081
            public const int custom = 2131558529;
            
            // aapt resource value: 0x7f0d0080
            public const int customPanel = 2131558528;
            
            // aapt resource value: 0x7f0d0026
            public const int dark = 2131558438;
            
            // aapt resource value: 0x7f0d008e
            public const int decor_content_parent = 2131558542;
            
            // aapt resource value: 0x7f0d01f9
            public const int decrement = 2131558905;
            
            // aapt resource value: 0x7f0d0074
            public const int default_activity_button = 2131558516;
            
            // aapt resource value: 0x7f0d00c2
            public const int design_bottom_sheet = 2131558594;
            
            // aapt resource value: 0x7f0d00c9
            public const int design_menu_item_action_area = 2131558601;
            
            // aapt resource value: 0x7f0d00c8
            public const int design_menu_item_action_area_stub = 2131558600;
            
            // aapt resource value: 0x7f0d00c7
            public const int design_menu_item_text = 2131558599;
            
            // aapt resource value: 0x7f0d00c6
            public const int design_navigation_view = 2131558598;
            
            // aapt resource value: 0x7f0d00cc
            public const int dialog_center_container = 2131558604;
            
            // aapt resource value: 0x7f0d00cb
            public const int dialog_help_main_container = 2131558603;
            
            // aapt resource value: 0x7f0d018d
            public const int dialog_main_container = 2131558797;
            
            // aapt resource value: 0x7f0d003b
            public const int disableHome = 2131558459;
            
            // aapt resource value: 0x7f0d01fa
            public const int display = 2131558906;
            
            // aapt resource value: 0x7f0d0034
            public const int display_always = 2131558452;
            
            // aapt resource value: 0x7f0d0126
            public const int dummySpace = 2131558694;
            
            // aapt resource value: 0x7f0d014b
            public const int editDestination = 2131558731;
            
            // aapt resource value: 0x7f0d00f3
            public const int editDropOff = 2131558643;
            
            // aapt resource value: 0x7f0d00d1
            public const int editEmail = 2131558609;
            
            // aapt resource value: 0x7f0d01a1
            public const int editFlyingFrom2 = 2131558817;
            
            // aapt resource value: 0x7f0d01ab
            public const int editFlyingFrom3 = 2131558827;
            
            // aapt resource value: 0x7f0d01b5
            public const int editFlyingFrom4 = 2131558837;
            
            // aapt resource value: 0x7f0d01bf
            public const int editFlyingFrom5 = 2131558847;
            
            // aapt resource value: 0x7f0d01a4
            public const int editFlyingTo2 = 2131558820;
            
            // aapt resource value: 0x7f0d01ae
            public const int editFlyingTo3 = 2131558830;
            
            // aapt resource value: 0x7f0d01b8
            public const int editFlyingTo4 = 2131558840;
            
            // aapt resource value: 0x7f0d01c2
            public const int editFlyingTo5 = 2131558850;
            
            // aapt resource value: 0x7f0d011f
            public const int editFrom = 2131558687;
            
            // aapt resource value: 0x7f0d0134
            public const int editLocation = 2131558708;
            
            // aapt resource value: 0x7f0d0147
            public const int editOrigin = 2131558727;
            
            // aapt resource value: 0x7f0d00ed
            public const int editPickUp = 2131558637;
            
            // aapt resource value: 0x7f0d00dc
            public const int editSearch = 2131558620;
            
            // aapt resource value: 0x7f0d0122
            public const int editTo = 2131558690;
            
            // aapt resource value: 0x7f0d0092
            public const int edit_query = 2131558546;
            
            // aapt resource value: 0x7f0d004a
            public const int end = 2131558474;
            
            // aapt resource value: 0x7f0d01f8
            public const int end_padder = 2131558904;
            
            // aapt resource value: 0x7f0d0057
            public const int enterAlways = 2131558487;
            
            // aapt resource value: 0x7f0d0058
            public const int enterAlwaysCollapsed = 2131558488;
            
            // aapt resource value: 0x7f0d0059
            public const int exitUntilCollapsed = 2131558489;
            
            // aapt resource value: 0x7f0d0072
            public const int expand_activities_button = 2131558514;
            
            // aapt resource value: 0x7f0d0086
            public const int expanded_menu = 2131558534;
            
            // aapt resource value: 0x7f0d0064
            public const int fill = 2131558500;
            
            // aapt resource value: 0x7f0d0065
            public const int fill_horizontal = 2131558501;
            
            // aapt resource value: 0x7f0d005e
            public const int fill_vertical = 2131558494;
            
            // aapt resource value: 0x7f0d0068
            public const int @fixed = 2131558504;
            
            // aapt resource value: 0x7f0d011a
            public const int flightScrollContainer = 2131558682;
            
            // aapt resource value: 0x7f0d006c
            public const int forever = 2131558508;
            
            // aapt resource value: 0x7f0d000a
            public const int ghost_view = 2131558410;
            
            // aapt resource value: 0x7f0d00e8
            public const int historyQueryWraper = 2131558632;
            
            // aapt resource value: 0x7f0d0005
            public const int home = 2131558405;
            
            // aapt resource value: 0x7f0d003c
            public const int homeAsUp = 2131558460;
            
            // aapt resource value: 0x7f0d0159
            public const int homeContainer = 2131558745;
            
            // aapt resource value: 0x7f0d0076
            public const int icon = 2131558518;
            
            // aapt resource value: 0x7f0d01f7
            public const int icon_group = 2131558903;
            
            // aapt resource value: 0x7f0d0022
            public const int icon_only = 2131558434;
            
            // aapt resource value: 0x7f0d0054
            public const int ifRoom = 2131558484;
            
            // aapt resource value: 0x7f0d0073
            public const int image = 2131558515;
            
            // aapt resource value: 0x7f0d018f
            public const int imageButton = 2131558799;
            
            // aapt resource value: 0x7f0d00f1
            public const int imageHistoryButton = 2131558641;
            
            // aapt resource value: 0x7f0d0156
            public const int imageHistoryButtonFlight = 2131558742;
            
            // aapt resource value: 0x7f0d01fe
            public const int imageView = 2131558910;
            
            // aapt resource value: 0x7f0d01a2
            public const int imageViewFlyingFrom2 = 2131558818;
            
            // aapt resource value: 0x7f0d01ac
            public const int imageViewFlyingFrom3 = 2131558828;
            
            // aapt resource value: 0x7f0d01b6
            public const int imageViewFlyingFrom4 = 2131558838;
            
            // aapt resource value: 0x7f0d01c0
            public const int imageViewFlyingFrom5 = 2131558848;
            
            // aapt resource value: 0x7f0d01a5
            public const int imageViewFlyingTo2 = 2131558821;
            
            // aapt resource value: 0x7f0d01af
            public const int imageViewFlyingTo3 = 2131558831;
            
            // aapt resource value: 0x7f0d01b9
            public const int imageViewFlyingTo4 = 2131558841;
            
            // aapt resource value: 0x7f0d01c3
            public const int imageViewFlyingTo5 = 2131558851;
            
            // aapt resource value: 0x7f0d0120
            public const int imageViewFrom = 2131558688;
            
            // aapt resource value: 0x7f0d0123
            public const int imageViewTo = 2131558691;
            
            // aapt resource value: 0x7f0d00d7
            public const int imgAlert = 2131558615;
            
            // aapt resource value: 0x7f0d0198
            public const int imgArrow = 2131558808;
            
            // aapt resource value: 0x7f0d0199
            public const int imgArrowRed = 2131558809;
            
            // aapt resource value: 0x7f0d015d
            public const int imgBtnCar = 2131558749;
            
            // aapt resource value: 0x7f0d015c
            public const int imgBtnCruise = 2131558748;
            
            // aapt resource value: 0x7f0d015a
            public const int imgBtnFlight = 2131558746;
            
            // aapt resource value: 0x7f0d015b
            public const int imgBtnHotel = 2131558747;
            
            // aapt resource value: 0x7f0d015e
            public const int imgBtnPackages = 2131558750;
            
            // aapt resource value: 0x7f0d014c
            public const int imgDestinationClear = 2131558732;
            
            // aapt resource value: 0x7f0d00f4
            public const int imgDropOffClear = 2131558644;
            
            // aapt resource value: 0x7f0d00d6
            public const int imgLogo = 2131558614;
            
            // aapt resource value: 0x7f0d0148
            public const int imgOriginClear = 2131558728;
            
            // aapt resource value: 0x7f0d00ee
            public const int imgPickUpClear = 2131558638;
            
            // aapt resource value: 0x7f0d00ae
            public const int imgShare = 2131558574;
            
            // aapt resource value: 0x7f0d0196
            public const int imgSite = 2131558806;
            
            // aapt resource value: 0x7f0d0135
            public const int imgViewLocationClear = 2131558709;
            
            // aapt resource value: 0x7f0d01fc
            public const int increment = 2131558908;
            
            // aapt resource value: 0x7f0d01f3
            public const int info = 2131558899;
            
            // aapt resource value: 0x7f0d002e
            public const int inline = 2131558446;
            
            // aapt resource value: 0x7f0d006d
            public const int italic = 2131558509;
            
            // aapt resource value: 0x7f0d0000
            public const int item_touch_helper_previous_elevation = 2131558400;
            
            // aapt resource value: 0x7f0d00a8
            public const int ivBottomMenuPlus = 2131558568;
            
            // aapt resource value: 0x7f0d01cb
            public const int ivTravelers = 2131558859;
            
            // aapt resource value: 0x7f0d013f
            public const int lAdultsAndChildrenContainer = 2131558719;
            
            // aapt resource value: 0x7f0d0154
            public const int lAdultsAndChildrenLayout = 2131558740;
            
            // aapt resource value: 0x7f0d00aa
            public const int lBottomMenuHomeContainer = 2131558570;
            
            // aapt resource value: 0x7f0d00a4
            public const int lBottomMenuImgWhereContainer = 2131558564;
            
            // aapt resource value: 0x7f0d00ab
            public const int lBottomMenuMyPicksContainer = 2131558571;
            
            // aapt resource value: 0x7f0d00a7
            public const int lBottomMenuPlusContainer = 2131558567;
            
            // aapt resource value: 0x7f0d0157
            public const int lCarTypeContainer = 2131558743;
            
            // aapt resource value: 0x7f0d013a
            public const int lCheckOutContainer = 2131558714;
            
            // aapt resource value: 0x7f0d0137
            public const int lChekInContainer = 2131558711;
            
            // aapt resource value: 0x7f0d014f
            public const int lDepartureDateContainer = 2131558735;
            
            // aapt resource value: 0x7f0d014a
            public const int lDestinationContainer = 2131558730;
            
            // aapt resource value: 0x7f0d0158
            public const int lDriverAgeContainer = 2131558744;
            
            // aapt resource value: 0x7f0d00f2
            public const int lDropOffContainer = 2131558642;
            
            // aapt resource value: 0x7f0d00fb
            public const int lDropOffDateContainer = 2131558651;
            
            // aapt resource value: 0x7f0d01a0
            public const int lFlight2Container = 2131558816;
            
            // aapt resource value: 0x7f0d01aa
            public const int lFlight3Container = 2131558826;
            
            // aapt resource value: 0x7f0d01b4
            public const int lFlight4Container = 2131558836;
            
            // aapt resource value: 0x7f0d01be
            public const int lFlight5Container = 2131558846;
            
            // aapt resource value: 0x7f0d014e
            public const int lFlightClassContainer = 2131558734;
            
            // aapt resource value: 0x7f0d00d9
            public const int lFormBlock = 2131558617;
            
            // aapt resource value: 0x7f0d00d8
            public const int lFormContainer = 2131558616;
            
            // aapt resource value: 0x7f0d00e7
            public const int lHistoryQueryContainer = 2131558631;
            
            // aapt resource value: 0x7f0d00ec
            public const int lMainContent = 2131558636;
            
            // aapt resource value: 0x7f0d0130
            public const int lMultiCityContainer = 2131558704;
            
            // aapt resource value: 0x7f0d0131
            public const int lMultiCityPlusMinusContainer = 2131558705;
            
            // aapt resource value: 0x7f0d0146
            public const int lOriginContainer = 2131558726;
            
            // aapt resource value: 0x7f0d00f6
            public const int lPickUpDateContainer = 2131558646;
            
            // aapt resource value: 0x7f0d00e4
            public const int lRecentSitesContainer = 2131558628;
            
            // aapt resource value: 0x7f0d0151
            public const int lReturnDateContainer = 2131558737;
            
            // aapt resource value: 0x7f0d0206
            public const int lRoomTravelersContainer = 2131558918;
            
            // aapt resource value: 0x7f0d0202
            public const int lRoomTravelersHeader = 2131558914;
            
            // aapt resource value: 0x7f0d0153
            public const int lRoomsContainer = 2131558739;
            
            // aapt resource value: 0x7f0d0208
            public const int lSlideMenu = 2131558920;
            
            // aapt resource value: 0x7f0d01cc
            public const int lTravelersContainer = 2131558860;
            
            // aapt resource value: 0x7f0d01c8
            public const int lTravelersHeader = 2131558856;
            
            // aapt resource value: 0x7f0d0155
            public const int lTravelersLayout = 2131558741;
            
            // aapt resource value: 0x7f0d01fb
            public const int label = 2131558907;
            
            // aapt resource value: 0x7f0d0036
            public const int large = 2131558454;
            
            // aapt resource value: 0x7f0d00be
            public const int largeLabel = 2131558590;
            
            // aapt resource value: 0x7f0d018e
            public const int layout_buttons_container = 2131558798;
            
            // aapt resource value: 0x7f0d00ce
            public const int layout_dont_show_container = 2131558606;
            
            // aapt resource value: 0x7f0d0127
            public const int layout_nonstop_container = 2131558695;
            
            // aapt resource value: 0x7f0d0031
            public const int left = 2131558449;
            
            // aapt resource value: 0x7f0d01d4
            public const int leftBack = 2131558868;
            
            // aapt resource value: 0x7f0d01cf
            public const int leftBlueStrip = 2131558863;
            
            // aapt resource value: 0x7f0d01cd
            public const int leftContainer = 2131558861;
            
            // aapt resource value: 0x7f0d01d1
            public const int leftDropDownButton = 2131558865;
            
            // aapt resource value: 0x7f0d01d7
            public const int leftPrintButton = 2131558871;
            
            // aapt resource value: 0x7f0d01d6
            public const int leftProgressBar = 2131558870;
            
            // aapt resource value: 0x7f0d01d8
            public const int leftReloadButton = 2131558872;
            
            // aapt resource value: 0x7f0d01d2
            public const int leftSitesDropDownContainer = 2131558866;
            
            // aapt resource value: 0x7f0d01d3
            public const int leftSitesRecyclerView = 2131558867;
            
            // aapt resource value: 0x7f0d01d5
            public const int leftTitle = 2131558869;
            
            // aapt resource value: 0x7f0d01d0
            public const int leftWebTwoButton = 2131558864;
            
            // aapt resource value: 0x7f0d01ce
            public const int leftWebViewContainer = 2131558862;
            
            // aapt resource value: 0x7f0d0027
            public const int light = 2131558439;
            
            // aapt resource value: 0x7f0d0017
            public const int line1 = 2131558423;
            
            // aapt resource value: 0x7f0d0018
            public const int line3 = 2131558424;
            
            // aapt resource value: 0x7f0d0039
            public const int listMode = 2131558457;
            
            // aapt resource value: 0x7f0d0075
            public const int list_item = 2131558517;
            
            // aapt resource value: 0x7f0d0195
            public const int list_view_browser_sites_container = 2131558805;
            
            // aapt resource value: 0x7f0d019a
            public const int list_view_history_query_item = 2131558810;
            
            // aapt resource value: 0x7f0d012a
            public const int llDepartureContainer = 2131558698;
            
            // aapt resource value: 0x7f0d01a7
            public const int llFlight2DepartureContainer = 2131558823;
            
            // aapt resource value: 0x7f0d01b1
            public const int llFlight3DepartureContainer = 2131558833;
            
            // aapt resource value: 0x7f0d01bb
            public const int llFlight4DepartureContainer = 2131558843;
            
            // aapt resource value: 0x7f0d01c5
            public const int llFlight5DepartureContainer = 2131558853;
            
            // aapt resource value: 0x7f0d012d
            public const int llReturnContainer = 2131558701;
            
            // aapt resource value: 0x7f0d00da
            public const int llSitesContainer = 2131558618;
            
            // aapt resource value: 0x7f0d0212
            public const int masked = 2131558930;
            
            // aapt resource value: 0x7f0d01ec
            public const int media_actions = 2131558892;
            
            // aapt resource value: 0x7f0d020e
            public const int message = 2131558926;
            
            // aapt resource value: 0x7f0d01e5
            public const int messenger_send_button = 2131558885;
            
            // aapt resource value: 0x7f0d004b
            public const int middle = 2131558475;
            
            // aapt resource value: 0x7f0d0067
            public const int mini = 2131558503;
            
            // aapt resource value: 0x7f0d0042
            public const int multiply = 2131558466;
            
            // aapt resource value: 0x7f0d00c5
            public const int navigation_header_container = 2131558597;
            
            // aapt resource value: 0x7f0d0055
            public const int never = 2131558485;
            
            // aapt resource value: 0x7f0d0035
            public const int never_display = 2131558453;
            
            // aapt resource value: 0x7f0d0021
            public const int none = 2131558433;
            
            // aapt resource value: 0x7f0d0037
            public const int normal = 2131558455;
            
            // aapt resource value: 0x7f0d01f5
            public const int notification_background = 2131558901;
            
            // aapt resource value: 0x7f0d01ef
            public const int notification_main_column = 2131558895;
            
            // aapt resource value: 0x7f0d01ee
            public const int notification_main_column_container = 2131558894;
            
            // aapt resource value: 0x7f0d0207
            public const int number_picker_adults = 2131558919;
            
            // aapt resource value: 0x7f0d013e
            public const int number_picker_room = 2131558718;
            
            // aapt resource value: 0x7f0d011b
            public const int olFlight = 2131558683;
            
            // aapt resource value: 0x7f0d0142
            public const int olPackage = 2131558722;
            
            // aapt resource value: 0x7f0d0028
            public const int open_graph = 2131558440;
            
            // aapt resource value: 0x7f0d0141
            public const int packageContainer = 2131558721;
            
            // aapt resource value: 0x7f0d0140
            public const int packageScrollContainer = 2131558720;
            
            // aapt resource value: 0x7f0d0029
            public const int page = 2131558441;
            
            // aapt resource value: 0x7f0d0060
            public const int parallax = 2131558496;
            
            // aapt resource value: 0x7f0d0079
            public const int parentPanel = 2131558521;
            
            // aapt resource value: 0x7f0d000b
            public const int parent_matrix = 2131558411;
            
            // aapt resource value: 0x7f0d0061
            public const int pin = 2131558497;
            
            // aapt resource value: 0x7f0d014d
            public const int progressBarDestination = 2131558733;
            
            // aapt resource value: 0x7f0d00f5
            public const int progressBarDropOff = 2131558645;
            
            // aapt resource value: 0x7f0d01a3
            public const int progressBarFlyingFrom2 = 2131558819;
            
            // aapt resource value: 0x7f0d01ad
            public const int progressBarFlyingFrom3 = 2131558829;
            
            // aapt resource value: 0x7f0d01b7
            public const int progressBarFlyingFrom4 = 2131558839;
            
            // aapt resource value: 0x7f0d01c1
            public const int progressBarFlyingFrom5 = 2131558849;
            
            // aapt resource value: 0x7f0d01a6
            public const int progressBarFlyingTo2 = 2131558822;
            
            // aapt resource value: 0x7f0d01b0
            public const int progressBarFlyingTo3 = 2131558832;
            
            // aapt resource value: 0x7f0d01ba
            public const int progressBarFlyingTo4 = 2131558842;
            
            // aapt resource value: 0x7f0d01c4
            public const int progressBarFlyingTo5 = 2131558852;
            
            // aapt resource value: 0x7f0d0121
            public const int progressBarFrom = 2131558689;
            
            // aapt resource value: 0x7f0d0136
            public const int progressBarLocation = 2131558710;
            
            // aapt resource value: 0x7f0d0149
            public const int progressBarOrigin = 2131558729;
            
            // aapt resource value: 0x7f0d00ef
            public const int progressBarPickUp = 2131558639;
            
            // aapt resource value: 0x7f0d0124
            public const int progressBarTo = 2131558692;
            
            // aapt resource value: 0x7f0d00b2
            public const int progress_bar = 2131558578;
            
            // aapt resource value: 0x7f0d0006
            public const int progress_circular = 2131558406;
            
            // aapt resource value: 0x7f0d0007
            public const int progress_horizontal = 2131558407;
            
            // aapt resource value: 0x7f0d0089
            public const int radio = 2131558537;
            
            // aapt resource value: 0x7f0d0161
            public const int rateContainer = 2131558753;
            
            // aapt resource value: 0x7f0d00e5
            public const int recentSitesWraper = 2131558629;
            
            // aapt resource value: 0x7f0d020f
            public const int results_site_item_container = 2131558927;
            
            // aapt resource value: 0x7f0d0032
            public const int right = 2131558450;
            
            // aapt resource value: 0x7f0d01e0
            public const int rightBack = 2131558880;
            
            // aapt resource value: 0x7f0d01db
            public const int rightBlueStrip = 2131558875;
            
            // aapt resource value: 0x7f0d01d9
            public const int rightContainer = 2131558873;
            
            // aapt resource value: 0x7f0d01dd
            public const int rightDropDownButton = 2131558877;
            
            // aapt resource value: 0x7f0d01e3
            public const int rightPrintButton = 2131558883;
            
            // aapt resource value: 0x7f0d01e2
            public const int rightProgressBar = 2131558882;
            
            // aapt resource value: 0x7f0d01e4
            public const int rightReloadButton = 2131558884;
            
            // aapt resource value: 0x7f0d01de
            public const int rightSitesDropDownContainer = 2131558878;
            
            // aapt resource value: 0x7f0d01df
            public const int rightSitesRecyclerView = 2131558879;
            
            // aapt resource value: 0x7f0d01e1
            public const int rightTitle = 2131558881;
            
            // aapt resource value: 0x7f0d01dc
            public const int rightWebTwoButton = 2131558876;
            
            // aapt resource value: 0x7f0d01da
            public const int rightWebViewContainer = 2131558874;
            
            // aapt resource value: 0x7f0d01f4
            public const int right_icon = 2131558900;
            
            // aapt resource value: 0x7f0d01f0
            public const int right_side = 2131558896;
            
            // aapt resource value: 0x7f0d00e9
            public const int rvHistory = 2131558633;
            
            // aapt resource value: 0x7f0d00e6
            public const int rvResults = 2131558630;
            
            // aapt resource value: 0x7f0d00df
            public const int rvSites = 2131558623;
            
            // aapt resource value: 0x7f0d000c
            public const int save_image_matrix = 2131558412;
            
            // aapt resource value: 0x7f0d000d
            public const int save_non_transition_alpha = 2131558413;
            
            // aapt resource value: 0x7f0d000e
            public const int save_scale_type = 2131558414;
            
            // aapt resource value: 0x7f0d0043
            public const int screen = 2131558467;
            
            // aapt resource value: 0x7f0d005a
            public const int scroll = 2131558490;
            
            // aapt resource value: 0x7f0d007f
            public const int scrollIndicatorDown = 2131558527;
            
            // aapt resource value: 0x7f0d007b
            public const int scrollIndicatorUp = 2131558523;
            
            // aapt resource value: 0x7f0d007c
            public const int scrollView = 2131558524;
            
            // aapt resource value: 0x7f0d0069
            public const int scrollable = 2131558505;
            
            // aapt resource value: 0x7f0d0094
            public const int search_badge = 2131558548;
            
            // aapt resource value: 0x7f0d0093
            public const int search_bar = 2131558547;
            
            // aapt resource value: 0x7f0d0095
            public const int search_button = 2131558549;
            
            // aapt resource value: 0x7f0d009a
            public const int search_close_btn = 2131558554;
            
            // aapt resource value: 0x7f0d0096
            public const int search_edit_frame = 2131558550;
            
            // aapt resource value: 0x7f0d009c
            public const int search_go_btn = 2131558556;
            
            // aapt resource value: 0x7f0d0097
            public const int search_mag_icon = 2131558551;
            
            // aapt resource value: 0x7f0d0098
            public const int search_plate = 2131558552;
            
            // aapt resource value: 0x7f0d0099
            public const int search_src_text = 2131558553;
            
            // aapt resource value: 0x7f0d009d
            public const int search_voice_btn = 2131558557;
            
            // aapt resource value: 0x7f0d009e
            public const int select_dialog_listview = 2131558558;
            
            // aapt resource value: 0x7f0d0184
            public const int settingsRowAllowLocation = 2131558788;
            
            // aapt resource value: 0x7f0d0187
            public const int settingsRowAllowLocationSeparator = 2131558791;
            
            // aapt resource value: 0x7f0d0176
            public const int settingsRowAlwaysShowNotification = 2131558774;
            
            // aapt resource value: 0x7f0d0179
            public const int settingsRowAlwaysShowNotificationSeparator = 2131558777;
            
            // aapt resource value: 0x7f0d0088
            public const int shortcut = 2131558536;
            
            // aapt resource value: 0x7f0d003d
            public const int showCustom = 2131558461;
            
            // aapt resource value: 0x7f0d003e
            public const int showHome = 2131558462;
            
            // aapt resource value: 0x7f0d003f
            public const int showTitle = 2131558463;
            
            // aapt resource value: 0x7f0d019b
            public const int sites_item_container = 2131558811;
            
            // aapt resource value: 0x7f0d020b
            public const int slideMenuItemsContainer = 2131558923;
            
            // aapt resource value: 0x7f0d0038
            public const int small = 2131558456;
            
            // aapt resource value: 0x7f0d00bd
            public const int smallLabel = 2131558589;
            
            // aapt resource value: 0x7f0d00c4
            public const int snackbar_action = 2131558596;
            
            // aapt resource value: 0x7f0d00c3
            public const int snackbar_text = 2131558595;
            
            // aapt resource value: 0x7f0d005b
            public const int snap = 2131558491;
            
            // aapt resource value: 0x7f0d020d
            public const int sort_image = 2131558925;
            
            // aapt resource value: 0x7f0d0078
            public const int spacer = 2131558520;
            
            // aapt resource value: 0x7f0d0101
            public const int spinnerCarType = 2131558657;
            
            // aapt resource value: 0x7f0d018a
            public const int spinnerCountry = 2131558794;
            
            // aapt resource value: 0x7f0d0112
            public const int spinnerCruiseDay = 2131558674;
            
            // aapt resource value: 0x7f0d0110
            public const int spinnerCruiseDepartureMonth = 2131558672;
            
            // aapt resource value: 0x7f0d0118
            public const int spinnerCruiseDeparturePort = 2131558680;
            
            // aapt resource value: 0x7f0d010c
            public const int spinnerCruiseDestination = 2131558668;
            
            // aapt resource value: 0x7f0d010e
            public const int spinnerCruiseLength = 2131558670;
            
            // aapt resource value: 0x7f0d0114
            public const int spinnerCruiseLine = 2131558676;
            
            // aapt resource value: 0x7f0d0116
            public const int spinnerCruiseShip = 2131558678;
            
            // aapt resource value: 0x7f0d017e
            public const int spinnerCurrency = 2131558782;
            
            // aapt resource value: 0x7f0d0103
            public const int spinnerDriverAge = 2131558659;
            
            // aapt resource value: 0x7f0d00ff
            public const int spinnerDropOffTime = 2131558655;
            
            // aapt resource value: 0x7f0d0125
            public const int spinnerFlightClass = 2131558693;
            
            // aapt resource value: 0x7f0d0182
            public const int spinnerHomeCountry = 2131558786;
            
            // aapt resource value: 0x7f0d017b
            public const int spinnerPersistentNotificationsCheckInterval = 2131558779;
            
            // aapt resource value: 0x7f0d00fa
            public const int spinnerPickUpTime = 2131558650;
            
            // aapt resource value: 0x7f0d0008
            public const int split_action_bar = 2131558408;
            
            // aapt resource value: 0x7f0d0044
            public const int src_atop = 2131558468;
            
            // aapt resource value: 0x7f0d0045
            public const int src_in = 2131558469;
            
            // aapt resource value: 0x7f0d0046
            public const int src_over = 2131558470;
            
            // aapt resource value: 0x7f0d0023
            public const int standard = 2131558435;
            
            // aapt resource value: 0x7f0d005f
            public const int start = 2131558495;
            
            // aapt resource value: 0x7f0d01eb
            public const int status_bar_latest_event_content = 2131558891;
            
            // aapt resource value: 0x7f0d008a
            public const int submenuarrow = 2131558538;
            
            // aapt resource value: 0x7f0d009b
            public const int submit_area = 2131558555;
            
            // aapt resource value: 0x7f0d0186
            public const int switchAllowLocation = 2131558790;
            
            // aapt resource value: 0x7f0d0178
            public const int switchPersistentAlwaysShowNotification = 2131558776;
            
            // aapt resource value: 0x7f0d003a
            public const int tabMode = 2131558458;
            
            // aapt resource value: 0x7f0d0188
            public const int tableRowCountry = 2131558792;
            
            // aapt resource value: 0x7f0d017c
            public const int tableRowCurrency = 2131558780;
            
            // aapt resource value: 0x7f0d0180
            public const int tableRowHomeCountry = 2131558784;
            
            // aapt resource value: 0x7f0d018b
            public const int tableRowSpinnerCountrySeparator = 2131558795;
            
            // aapt resource value: 0x7f0d0183
            public const int tableRowSpinnerHomeCountrySeparator = 2131558787;
            
            // aapt resource value: 0x7f0d017f
            public const int tableRowspinnerCurrencySeparator = 2131558783;
            
            // aapt resource value: 0x7f0d0019
            public const int tag_transition_group = 2131558425;
            
            // aapt resource value: 0x7f0d001a
            public const int text = 2131558426;
            
            // aapt resource value: 0x7f0d001b
            public const int text2 = 2131558427;
            
            // aapt resource value: 0x7f0d007e
            public const int textSpacerNoButtons = 2131558526;
            
            // aapt resource value: 0x7f0d007d
            public const int textSpacerNoTitle = 2131558525;
            
            // aapt resource value: 0x7f0d0197
            public const int textView = 2131558807;
            
            // aapt resource value: 0x7f0d0189
            public const int textViewCountry = 2131558793;
            
            // aapt resource value: 0x7f0d017d
            public const int textViewCurrency = 2131558781;
            
            // aapt resource value: 0x7f0d0181
            public const int textViewHomeCountry = 2131558785;
            
            // aapt resource value: 0x7f0d019e
            public const int textView_number = 2131558814;
            
            // aapt resource value: 0x7f0d00ca
            public const int text_input_password_toggle = 2131558602;
            
            // aapt resource value: 0x7f0d0014
            public const int textinput_counter = 2131558420;
            
            // aapt resource value: 0x7f0d0015
            public const int textinput_error = 2131558421;
            
            // aapt resource value: 0x7f0d01f1
            public const int time = 2131558897;
            
            // aapt resource value: 0x7f0d001c
            public const int title = 2131558428;
            
            // aapt resource value: 0x7f0d0085
            public const int titleDividerNoCustom = 2131558533;
            
            // aapt resource value: 0x7f0d0083
            public const int title_template = 2131558531;
            
            // aapt resource value: 0x7f0d002f
            public const int top = 2131558447;
            
            // aapt resource value: 0x7f0d00d4
            public const int topMenuContainer = 2131558612;
            
            // aapt resource value: 0x7f0d0082
            public const int topPanel = 2131558530;
            
            // aapt resource value: 0x7f0d00c1
            public const int touch_outside = 2131558593;
            
            // aapt resource value: 0x7f0d000f
            public const int transition_current_scene = 2131558415;
            
            // aapt resource value: 0x7f0d0010
            public const int transition_layout_save = 2131558416;
            
            // aapt resource value: 0x7f0d0011
            public const int transition_position = 2131558417;
            
            // aapt resource value: 0x7f0d0012
            public const int transition_scene_layoutid_cache = 2131558418;
            
            // aapt resource value: 0x7f0d0013
            public const int transition_transform = 2131558419;
            
            // aapt resource value: 0x7f0d0204
            public const int tvAdultsLabel = 2131558916;
            
            // aapt resource value: 0x7f0d00a1
            public const int tvAirport = 2131558561;
            
            // aapt resource value: 0x7f0d0185
            public const int tvAllowLocation = 2131558789;
            
            // aapt resource value: 0x7f0d0177
            public const int tvAlwaysShowNotification = 2131558775;
            
            // aapt resource value: 0x7f0d00a6
            public const int tvBottomMenuImgWhere = 2131558566;
            
            // aapt resource value: 0x7f0d00ad
            public const int tvBottomMenuMyPicks = 2131558573;
            
            // aapt resource value: 0x7f0d00a9
            public const int tvBottomMenuPlus = 2131558569;
            
            // aapt resource value: 0x7f0d0100
            public const int tvCarTypeLabel = 2131558656;
            
            // aapt resource value: 0x7f0d0139
            public const int tvCheckInDate = 2131558713;
            
            // aapt resource value: 0x7f0d017a
            public const int tvCheckInterval = 2131558778;
            
            // aapt resource value: 0x7f0d013b
            public const int tvCheckOut = 2131558715;
            
            // aapt resource value: 0x7f0d013c
            public const int tvCheckOutDate = 2131558716;
            
            // aapt resource value: 0x7f0d0138
            public const int tvChekIn = 2131558712;
            
            // aapt resource value: 0x7f0d0205
            public const int tvChildrenLabel = 2131558917;
            
            // aapt resource value: 0x7f0d00a2
            public const int tvCity = 2131558562;
            
            // aapt resource value: 0x7f0d0111
            public const int tvCruiseDayLabel = 2131558673;
            
            // aapt resource value: 0x7f0d010f
            public const int tvCruiseDepartureMonthLabel = 2131558671;
            
            // aapt resource value: 0x7f0d0117
            public const int tvCruiseDeparturePortLabel = 2131558679;
            
            // aapt resource value: 0x7f0d010b
            public const int tvCruiseDestinationLabel = 2131558667;
            
            // aapt resource value: 0x7f0d010d
            public const int tvCruiseLengthLabel = 2131558669;
            
            // aapt resource value: 0x7f0d0113
            public const int tvCruiseLineLabel = 2131558675;
            
            // aapt resource value: 0x7f0d0115
            public const int tvCruiseShipLabel = 2131558677;
            
            // aapt resource value: 0x7f0d012b
            public const int tvDeparture = 2131558699;
            
            // aapt resource value: 0x7f0d012c
            public const int tvDepartureDate = 2131558700;
            
            // aapt resource value: 0x7f0d00cf
            public const int tvDontShow = 2131558607;
            
            // aapt resource value: 0x7f0d0102
            public const int tvDriverAgeLabel = 2131558658;
            
            // aapt resource value: 0x7f0d00fd
            public const int tvDropOffDate = 2131558653;
            
            // aapt resource value: 0x7f0d00fe
            public const int tvDropOffTimeLabel = 2131558654;
            
            // aapt resource value: 0x7f0d01a8
            public const int tvFlight2Departure = 2131558824;
            
            // aapt resource value: 0x7f0d01a9
            public const int tvFlight2DepartureDate = 2131558825;
            
            // aapt resource value: 0x7f0d01b2
            public const int tvFlight3Departure = 2131558834;
            
            // aapt resource value: 0x7f0d01b3
            public const int tvFlight3DepartureDate = 2131558835;
            
            // aapt resource value: 0x7f0d01bc
            public const int tvFlight4Departure = 2131558844;
            
            // aapt resource value: 0x7f0d01bd
            public const int tvFlight4DepartureDate = 2131558845;
            
            // aapt resource value: 0x7f0d01c6
            public const int tvFlight5Departure = 2131558854;
            
            // aapt resource value: 0x7f0d01c7
            public const int tvFlight5DepartureDate = 2131558855;
            
            // aapt resource value: 0x7f0d018c
            public const int tvFooter = 2131558796;
            
            // aapt resource value: 0x7f0d016f
            public const int tvFromTo = 2131558767;
            
            // aapt resource value: 0x7f0d0162
            public const int tvHowLikely = 2131558754;
            
            // aapt resource value: 0x7f0d01fd
            public const int tvIndicator = 2131558909;
            
            // aapt resource value: 0x7f0d0150
            public const int tvLabelDepartureDate = 2131558736;
            
            // aapt resource value: 0x7f0d00fc
            public const int tvLabelDropOffDate = 2131558652;
            
            // aapt resource value: 0x7f0d00e0
            public const int tvLabelNoSites = 2131558624;
            
            // aapt resource value: 0x7f0d00f7
            public const int tvLabelPickUpDate = 2131558647;
            
            // aapt resource value: 0x7f0d0152
            public const int tvLabelReturnDate = 2131558738;
            
            // aapt resource value: 0x7f0d00db
            public const int tvLabelSearch = 2131558619;
            
            // aapt resource value: 0x7f0d0128
            public const int tvNonStop = 2131558696;
            
            // aapt resource value: 0x7f0d00f8
            public const int tvPickUpDate = 2131558648;
            
            // aapt resource value: 0x7f0d00f9
            public const int tvPickUpTimeLabel = 2131558649;
            
            // aapt resource value: 0x7f0d0193
            public const int tvQueryName = 2131558803;
            
            // aapt resource value: 0x7f0d0172
            public const int tvRateTitle = 2131558770;
            
            // aapt resource value: 0x7f0d012e
            public const int tvReturn = 2131558702;
            
            // aapt resource value: 0x7f0d012f
            public const int tvReturnDate = 2131558703;
            
            // aapt resource value: 0x7f0d0203
            public const int tvRoomLabel = 2131558915;
            
            // aapt resource value: 0x7f0d013d
            public const int tvRooms = 2131558717;
            
            // aapt resource value: 0x7f0d0104
            public const int tvSpecialEquipmentLabel = 2131558660;
            
            // aapt resource value: 0x7f0d020c
            public const int tvSpinner = 2131558924;
            
            // aapt resource value: 0x7f0d00cd
            public const int tvTitle = 2131558605;
            
            // aapt resource value: 0x7f0d01c9
            public const int tvTravelers = 2131558857;
            
            // aapt resource value: 0x7f0d01ca
            public const int tvTravelersCount = 2131558858;
            
            // aapt resource value: 0x7f0d0194
            public const int tvX = 2131558804;
            
            // aapt resource value: 0x7f0d0047
            public const int uniform = 2131558471;
            
            // aapt resource value: 0x7f0d002a
            public const int unknown = 2131558442;
            
            // aapt resource value: 0x7f0d0009
            public const int up = 2131558409;
            
            // aapt resource value: 0x7f0d0040
            public const int useLogo = 2131558464;
            
            // aapt resource value: 0x7f0d019c
            public const int vLightSeparator = 2131558812;
            
            // aapt resource value: 0x7f0d0210
            public const int vResultsSeparator = 2131558928;
            
            // aapt resource value: 0x7f0d019d
            public const int vSeparator = 2131558813;
            
            // aapt resource value: 0x7f0d0016
            public const int view_offset_helper = 2131558422;
            
            // aapt resource value: 0x7f0d0211
            public const int visible = 2131558929;
            
            // aapt resource value: 0x7f0d00e2
            public const int webLoadingIconLeftContainer = 2131558626;
            
            // aapt resource value: 0x7f0d00e3
            public const int webLoadingIconRightContainer = 2131558627;
            
            // aapt resource value: 0x7f0d00e1
            public const int webViewContainers = 2131558625;
            
            // aapt resource value: 0x7f0d0024
            public const int wide = 2131558436;
            
            // aapt resource value: 0x7f0d0056
            public const int withText = 2131558486;
            
            // aapt resource value: 0x7f0d0048
            public const int wrap_content = 2131558472;
            
            // aapt resource value: 0x7f0d015f
            public const int wvLink = 2131558751;
            
            // aapt resource value: 0x7f0d0213
            public const int btn_back = 2131558931;
            
            // aapt resource value: 0x7f0d0214
            public const int btn_cancel = 2131558932;
            
            // aapt resource value: 0x7f0d0215
            public const int btn_cancel_request = 2131558933;
            
            // aapt resource value: 0x7f0d0216
            public const int btn_cfd = 2131558934;
            
            // aapt resource value: 0x7f0d0217
            public const int btn_dont_show_again = 2131558935;
            
            // aapt resource value: 0x7f0d0218
            public const int btn_dtf = 2131558936;
            
            // aapt resource value: 0x7f0d0219
            public const int btn_go = 2131558937;
            
            // aapt resource value: 0x7f0d021a
            public const int btn_profit = 2131558938;
            
            // aapt resource value: 0x7f0d021b
            public const int btn_question = 2131558939;
            
            // aapt resource value: 0x7f0d0380
            public const int btn_rate_0 = 2131559296;
            
            // aapt resource value: 0x7f0d0381
            public const int btn_rate_1 = 2131559297;
            
            // aapt resource value: 0x7f0d0382
            public const int btn_rate_2 = 2131559298;
            
            // aapt resource value: 0x7f0d0383
            public const int btn_rate_3 = 2131559299;
            
            // aapt resource value: 0x7f0d0384
            public const int btn_rate_4 = 2131559300;
            
            // aapt resource value: 0x7f0d0385
            public const int btn_rate_5 = 2131559301;
            
            // aapt resource value: 0x7f0d0386
            public const int btn_rate_6 = 2131559302;
            
            // aapt resource value: 0x7f0d0387
            public const int btn_rate_7 = 2131559303;
            
            // aapt resource value: 0x7f0d0388
            public const int btn_rate_8 = 2131559304;
            
            // aapt resource value: 0x7f0d0389
            public const int btn_rate_9 = 2131559305;
            
            // aapt resource value: 0x7f0d038a
            public const int btn_rate_10 = 2131559306;
            
            // aapt resource value: 0x7f0d021c
            public const int btn_rate_it_now = 2131558940;
            
            // aapt resource value: 0x7f0d021d
            public const int btn_rate_no_thanks = 2131558941;
            
            // aapt resource value: 0x7f0d021e
            public const int btn_rate_remind_later = 2131558942;
            
            // aapt resource value: 0x7f0d021f
            public const int btn_remind_later = 2131558943;
            
            // aapt resource value: 0x7f0d0220
            public const int btn_remind_ok = 2131558944;
            
            // aapt resource value: 0x7f0d0221
            public const int btn_search = 2131558945;
            
            // aapt resource value: 0x7f0d0222
            public const int btn_search_clear = 2131558946;
            
            // aapt resource value: 0x7f0d0223
            public const int btn_send_rate = 2131558947;
            
            // aapt resource value: 0x7f0d0224
            public const int btn_ttb = 2131558948;
            
            // aapt resource value: 0x7f0d0225
            public const int btn_ussd = 2131558949;
            
            // aapt resource value: 0x7f0d0226
            public const int c_navigation_system = 2131558950;
            
            // aapt resource value: 0x7f0d0227
            public const int caption = 2131558951;
            
            // aapt resource value: 0x7f0d0228
            public const int cb_child_seat = 2131558952;
            
            // aapt resource value: 0x7f0d0229
            public const int cb_dont_show_again = 2131558953;
            
            // aapt resource value: 0x7f0d022a
            public const int cb_infant_seat = 2131558954;
            
            // aapt resource value: 0x7f0d022b
            public const int cb_ski_rack = 2131558955;
            
            // aapt resource value: 0x7f0d022c
            public const int cb_snow_chains = 2131558956;
            
            // aapt resource value: 0x7f0d022d
            public const int check_form_cruise_any_over_55 = 2131558957;
            
            // aapt resource value: 0x7f0d022e
            public const int container_bottom_menu = 2131558958;
            
            // aapt resource value: 0x7f0d022f
            public const int container_bottom_menu_my_picks = 2131558959;
            
            // aapt resource value: 0x7f0d0230
            public const int container_bottom_menu_plus = 2131558960;
            
            // aapt resource value: 0x7f0d0231
            public const int container_calendar = 2131558961;
            
            // aapt resource value: 0x7f0d0232
            public const int container_form = 2131558962;
            
            // aapt resource value: 0x7f0d0233
            public const int container_history_result = 2131558963;
            
            // aapt resource value: 0x7f0d0234
            public const int container_main = 2131558964;
            
            // aapt resource value: 0x7f0d0235
            public const int container_persistent_search = 2131558965;
            
            // aapt resource value: 0x7f0d0236
            public const int container_recent_sites = 2131558966;
            
            // aapt resource value: 0x7f0d0237
            public const int container_site_search = 2131558967;
            
            // aapt resource value: 0x7f0d0238
            public const int containerDialogHelp = 2131558968;
            
            // aapt resource value: 0x7f0d0239
            public const int containerDialogHelpCenter = 2131558969;
            
            // aapt resource value: 0x7f0d023a
            public const int containerMainForm = 2131558970;
            
            // aapt resource value: 0x7f0d023b
            public const int ContainerSlideMenu = 2131558971;
            
            // aapt resource value: 0x7f0d023c
            public const int ContainerSlideMenuBg = 2131558972;
            
            // aapt resource value: 0x7f0d023e
            public const int e_picker_from = 2131558974;
            
            // aapt resource value: 0x7f0d023f
            public const int e_picker_to = 2131558975;
            
            // aapt resource value: 0x7f0d0240
            public const int ed_email = 2131558976;
            
            // aapt resource value: 0x7f0d0241
            public const int edit_search = 2131558977;
            
            // aapt resource value: 0x7f0d0243
            public const int EditTextLocation_LoadingIndicator = 2131558979;
            
            // aapt resource value: 0x7f0d0244
            public const int FirstDateContainer = 2131558980;
            
            // aapt resource value: 0x7f0d0245
            public const int fiveSeparator = 2131558981;
            
            // aapt resource value: 0x7f0d0246
            public const int fl_fcl_cb_return_diff_location = 2131558982;
            
            // aapt resource value: 0x7f0d0247
            public const int fl_fcl_et_from = 2131558983;
            
            // aapt resource value: 0x7f0d0248
            public const int fl_fcl_et_to = 2131558984;
            
            // aapt resource value: 0x7f0d0249
            public const int fl_fcl_fl_container_to = 2131558985;
            
            // aapt resource value: 0x7f0d024a
            public const int fl_fcl_img_from = 2131558986;
            
            // aapt resource value: 0x7f0d024b
            public const int fl_fcl_img_to = 2131558987;
            
            // aapt resource value: 0x7f0d024c
            public const int fl_fcl_pb = 2131558988;
            
            // aapt resource value: 0x7f0d024d
            public const int fl_fcl_pb2 = 2131558989;
            
            // aapt resource value: 0x7f0d024e
            public const int form_flight_2_departure_container = 2131558990;
            
            // aapt resource value: 0x7f0d024f
            public const int form_flight_2_departure_date = 2131558991;
            
            // aapt resource value: 0x7f0d0250
            public const int form_flight_2_departure_title = 2131558992;
            
            // aapt resource value: 0x7f0d0251
            public const int form_flight_3_departure_container = 2131558993;
            
            // aapt resource value: 0x7f0d0252
            public const int form_flight_3_departure_date = 2131558994;
            
            // aapt resource value: 0x7f0d0253
            public const int form_flight_3_departure_title = 2131558995;
            
            // aapt resource value: 0x7f0d0254
            public const int form_flying_from_2_clear_image_view = 2131558996;
            
            // aapt resource value: 0x7f0d0255
            public const int form_flying_from_2_edit_text = 2131558997;
            
            // aapt resource value: 0x7f0d0256
            public const int form_flying_from_2_progress_bar = 2131558998;
            
            // aapt resource value: 0x7f0d0257
            public const int form_flying_from_3_clear_image_view = 2131558999;
            
            // aapt resource value: 0x7f0d0258
            public const int form_flying_from_3_edit_text = 2131559000;
            
            // aapt resource value: 0x7f0d0259
            public const int form_flying_from_3_progress_bar = 2131559001;
            
            // aapt resource value: 0x7f0d025a
            public const int form_flying_to_2_clear_image_view = 2131559002;
            
            // aapt resource value: 0x7f0d025b
            public const int form_flying_to_2_edit_text = 2131559003;
            
            // aapt resource value: 0x7f0d025c
            public const int form_flying_to_2_progress_bar = 2131559004;
            
            // aapt resource value: 0x7f0d025d
            public const int form_flying_to_3_clear_image_view = 2131559005;
            
            // aapt resource value: 0x7f0d025e
            public const int form_flying_to_3_edit_text = 2131559006;
            
            // aapt resource value: 0x7f0d025f
            public const int form_flying_to_3_progress_bar = 2131559007;
            
            // aapt resource value: 0x7f0d0260
            public const int fragment_form_cruise_container = 2131559008;
            
            // aapt resource value: 0x7f0d0261
            public const int h_last_search_flight = 2131559009;
            
            // aapt resource value: 0x7f0d0262
            public const int h_last_search_trip = 2131559010;
            
            // aapt resource value: 0x7f0d0263
            public const int history_container = 2131559011;
            
            // aapt resource value: 0x7f0d0264
            public const int home_container = 2131559012;
            
            // aapt resource value: 0x7f0d0266
            public const int Hotel_EditText_Location = 2131559014;
            
            // aapt resource value: 0x7f0d0267
            public const int Hotel_ImageView_ClearLocation = 2131559015;
            
            // aapt resource value: 0x7f0d0268
            public const int im_history_button = 2131559016;
            
            // aapt resource value: 0x7f0d0269
            public const int imageHistorryButton = 2131559017;
            
            // aapt resource value: 0x7f0d026a
            public const int imageView_img_historry_button = 2131559018;
            
            // aapt resource value: 0x7f0d026b
            public const int img_bottom_left = 2131559019;
            
            // aapt resource value: 0x7f0d026c
            public const int img_bottom_menu_my_picks = 2131559020;
            
            // aapt resource value: 0x7f0d026d
            public const int img_bottom_menu_plus = 2131559021;
            
            // aapt resource value: 0x7f0d026e
            public const int img_home = 2131559022;
            
            // aapt resource value: 0x7f0d026f
            public const int img_package_from_clear = 2131559023;
            
            // aapt resource value: 0x7f0d0270
            public const int img_package_to_clear = 2131559024;
            
            // aapt resource value: 0x7f0d0271
            public const int img_share = 2131559025;
            
            // aapt resource value: 0x7f0d0272
            public const int img_where = 2131559026;
            
            // aapt resource value: 0x7f0d0273
            public const int imgBg = 2131559027;
            
            // aapt resource value: 0x7f0d0274
            public const int imgQueryHistory = 2131559028;
            
            // aapt resource value: 0x7f0d0275
            public const int imgView = 2131559029;
            
            // aapt resource value: 0x7f0d0276
            public const int imgViewArrow = 2131559030;
            
            // aapt resource value: 0x7f0d0277
            public const int imgViewArrowRed = 2131559031;
            
            // aapt resource value: 0x7f0d0278
            public const int InflinerFormFlight_BtnMultiCity = 2131559032;
            
            // aapt resource value: 0x7f0d0279
            public const int InflinerFormFlight_BtnMultiCityMinus = 2131559033;
            
            // aapt resource value: 0x7f0d027a
            public const int InflinerFormFlight_BtnMultiCityPlus = 2131559034;
            
            // aapt resource value: 0x7f0d027b
            public const int InflinerFormFlight_BtnOneWay = 2131559035;
            
            // aapt resource value: 0x7f0d027c
            public const int InflinerFormFlight_BtnRoundtrip = 2131559036;
            
            // aapt resource value: 0x7f0d027d
            public const int InflinerFormFlight_CBNonStop = 2131559037;
            
            // aapt resource value: 0x7f0d027e
            public const int InflinerFormFlight_LFlight2Container = 2131559038;
            
            // aapt resource value: 0x7f0d027f
            public const int InflinerFormFlight_LFlight3Container = 2131559039;
            
            // aapt resource value: 0x7f0d0280
            public const int InflinerFormFlight_LFlight4Container = 2131559040;
            
            // aapt resource value: 0x7f0d0281
            public const int InflinerFormFlight_LFlight5Container = 2131559041;
            
            // aapt resource value: 0x7f0d0282
            public const int InflinerFormFlight_LMultiCityContainer = 2131559042;
            
            // aapt resource value: 0x7f0d0283
            public const int InflinerFormFlight_LNonStopContainer = 2131559043;
            
            // aapt resource value: 0x7f0d0284
            public const int InflinerFormFlight_LTravelersContainer = 2131559044;
            
            // aapt resource value: 0x7f0d0285
            public const int InflinerFormFlight_LTravelersHeader = 2131559045;
            
            // aapt resource value: 0x7f0d0286
            public const int InflinerFormFlight_OLFlight = 2131559046;
            
            // aapt resource value: 0x7f0d0287
            public const int InflinerFormFlight_Scroll = 2131559047;
            
            // aapt resource value: 0x7f0d0288
            public const int InflinerFormFlight_Spinner = 2131559048;
            
            // aapt resource value: 0x7f0d0289
            public const int InflinerFormFlight_TVDepartureDate = 2131559049;
            
            // aapt resource value: 0x7f0d028a
            public const int InflinerFormFlight_TVReturnDate = 2131559050;
            
            // aapt resource value: 0x7f0d028b
            public const int InflinerFormFlight_TVTravelersHeader = 2131559051;
            
            // aapt resource value: 0x7f0d028c
            public const int item_text = 2131559052;
            
            // aapt resource value: 0x7f0d028d
            public const int itemindicator = 2131559053;
            
            // aapt resource value: 0x7f0d028e
            public const int iv_app_logo = 2131559054;
            
            // aapt resource value: 0x7f0d028f
            public const int ivClearFlyingFrom4 = 2131559055;
            
            // aapt resource value: 0x7f0d0290
            public const int ivClearFlyingFrom5 = 2131559056;
            
            // aapt resource value: 0x7f0d0291
            public const int ivClearFlyingTo4 = 2131559057;
            
            // aapt resource value: 0x7f0d0292
            public const int ivClearFlyingTo5 = 2131559058;
            
            // aapt resource value: 0x7f0d0293
            public const int l_adults_and_children_container = 2131559059;
            
            // aapt resource value: 0x7f0d0294
            public const int l_car_type = 2131559060;
            
            // aapt resource value: 0x7f0d0295
            public const int l_driver_age = 2131559061;
            
            // aapt resource value: 0x7f0d0296
            public const int l_flight_hospitality_travelers_container = 2131559062;
            
            // aapt resource value: 0x7f0d0297
            public const int l_flight_hospitality_travelers_container_header = 2131559063;
            
            // aapt resource value: 0x7f0d0298
            public const int l_flight_package_guests = 2131559064;
            
            // aapt resource value: 0x7f0d0299
            public const int l_flightclass = 2131559065;
            
            // aapt resource value: 0x7f0d029a
            public const int l_logo_fenrolix = 2131559066;
            
            // aapt resource value: 0x7f0d029b
            public const int l_package_from = 2131559067;
            
            // aapt resource value: 0x7f0d029c
            public const int l_package_guests = 2131559068;
            
            // aapt resource value: 0x7f0d029d
            public const int l_package_order = 2131559069;
            
            // aapt resource value: 0x7f0d029e
            public const int l_room_travelers_container = 2131559070;
            
            // aapt resource value: 0x7f0d029f
            public const int l_room_travelers_header = 2131559071;
            
            // aapt resource value: 0x7f0d02a0
            public const int l_rooms = 2131559072;
            
            // aapt resource value: 0x7f0d02a1
            public const int l_slide_menu_icon = 2131559073;
            
            // aapt resource value: 0x7f0d02a2
            public const int l_spinner = 2131559074;
            
            // aapt resource value: 0x7f0d02a3
            public const int lay_select_people = 2131559075;
            
            // aapt resource value: 0x7f0d02a4
            public const int layout_umb_be_checkin = 2131559076;
            
            // aapt resource value: 0x7f0d02a5
            public const int layout_umb_be_checkout = 2131559077;
            
            // aapt resource value: 0x7f0d02a6
            public const int layout_umb_tv_checkin = 2131559078;
            
            // aapt resource value: 0x7f0d02a7
            public const int layout_umb_tv_checkout = 2131559079;
            
            // aapt resource value: 0x7f0d02a8
            public const int lDeparture = 2131559080;
            
            // aapt resource value: 0x7f0d02a9
            public const int left_btnBack = 2131559081;
            
            // aapt resource value: 0x7f0d02aa
            public const int left_btnPrint = 2131559082;
            
            // aapt resource value: 0x7f0d02ab
            public const int left_btnReload = 2131559083;
            
            // aapt resource value: 0x7f0d02ac
            public const int left_btnSitesDropDown = 2131559084;
            
            // aapt resource value: 0x7f0d02ad
            public const int left_btnWebTwo = 2131559085;
            
            // aapt resource value: 0x7f0d02ae
            public const int left_container = 2131559086;
            
            // aapt resource value: 0x7f0d02af
            public const int left_progressLayout = 2131559087;
            
            // aapt resource value: 0x7f0d02b0
            public const int left_recyclerView_sites = 2131559088;
            
            // aapt resource value: 0x7f0d02b1
            public const int left_sitesDropDown = 2131559089;
            
            // aapt resource value: 0x7f0d02b2
            public const int left_txtWebTitle = 2131559090;
            
            // aapt resource value: 0x7f0d02b3
            public const int left_webView_container = 2131559091;
            
            // aapt resource value: 0x7f0d02b4
            public const int left_webview_panel = 2131559092;
            
            // aapt resource value: 0x7f0d02b5
            public const int linearMain = 2131559093;
            
            // aapt resource value: 0x7f0d02b6
            public const int ll_rate = 2131559094;
            
            // aapt resource value: 0x7f0d02b7
            public const int lReturn = 2131559095;
            
            // aapt resource value: 0x7f0d02b8
            public const int LSldeMenu = 2131559096;
            
            // aapt resource value: 0x7f0d02ba
            public const int mainFromFlightEditTextView4 = 2131559098;
            
            // aapt resource value: 0x7f0d02bb
            public const int mainFromFlightEditTextView5 = 2131559099;
            
            // aapt resource value: 0x7f0d02bc
            public const int mainProgress = 2131559100;
            
            // aapt resource value: 0x7f0d02bd
            public const int mainToFlightEditTextView4 = 2131559101;
            
            // aapt resource value: 0x7f0d02be
            public const int mainToFlightEditTextView5 = 2131559102;
            
            // aapt resource value: 0x7f0d02bf
            public const int pbFlyingFrom = 2131559103;
            
            // aapt resource value: 0x7f0d02c0
            public const int pbFlyingTo = 2131559104;
            
            // aapt resource value: 0x7f0d02c1
            public const int pbLocation4 = 2131559105;
            
            // aapt resource value: 0x7f0d02c2
            public const int pbLocation4Landing = 2131559106;
            
            // aapt resource value: 0x7f0d02c3
            public const int pbLocation5 = 2131559107;
            
            // aapt resource value: 0x7f0d02c4
            public const int pbLocation5Landing = 2131559108;
            
            // aapt resource value: 0x7f0d02c5
            public const int progress_bar_show = 2131559109;
            
            // aapt resource value: 0x7f0d02c6
            public const int progressBar_from = 2131559110;
            
            // aapt resource value: 0x7f0d02c7
            public const int progressBar_to = 2131559111;
            
            // aapt resource value: 0x7f0d02c9
            public const int results_container = 2131559113;
            
            // aapt resource value: 0x7f0d02ca
            public const int right_btnBack = 2131559114;
            
            // aapt resource value: 0x7f0d02cb
            public const int right_btnPrint = 2131559115;
            
            // aapt resource value: 0x7f0d02cc
            public const int right_btnReload = 2131559116;
            
            // aapt resource value: 0x7f0d02cd
            public const int right_btnSitesDropDown = 2131559117;
            
            // aapt resource value: 0x7f0d02ce
            public const int right_btnWebTwo = 2131559118;
            
            // aapt resource value: 0x7f0d02cf
            public const int right_container = 2131559119;
            
            // aapt resource value: 0x7f0d02d0
            public const int right_progressLayout = 2131559120;
            
            // aapt resource value: 0x7f0d02d1
            public const int right_recyclerView_sites = 2131559121;
            
            // aapt resource value: 0x7f0d02d2
            public const int right_sitesDropDown = 2131559122;
            
            // aapt resource value: 0x7f0d02d3
            public const int right_txtWebTitle = 2131559123;
            
            // aapt resource value: 0x7f0d02d4
            public const int right_webView_container = 2131559124;
            
            // aapt resource value: 0x7f0d02d5
            public const int right_webview_panel = 2131559125;
            
            // aapt resource value: 0x7f0d02d6
            public const int rl_item = 2131559126;
            
            // aapt resource value: 0x7f0d02d7
            public const int rl_item_container = 2131559127;
            
            // aapt resource value: 0x7f0d02d8
            public const int rl_mask = 2131559128;
            
            // aapt resource value: 0x7f0d02d9
            public const int rlFlight4DepartureContainer = 2131559129;
            
            // aapt resource value: 0x7f0d02da
            public const int rlFlight5DepartureContainer = 2131559130;
            
            // aapt resource value: 0x7f0d02db
            public const int rv_foundSites = 2131559131;
            
            // aapt resource value: 0x7f0d02dc
            public const int rv_history_result = 2131559132;
            
            // aapt resource value: 0x7f0d02dd
            public const int rv_settings_sites = 2131559133;
            
            // aapt resource value: 0x7f0d02de
            public const int SecondDateContainer = 2131559134;
            
            // aapt resource value: 0x7f0d02df
            public const int separator = 2131559135;
            
            // aapt resource value: 0x7f0d02e0
            public const int SlideMenuItemsContainer = 2131559136;
            
            // aapt resource value: 0x7f0d02e1
            public const int sp_car_type = 2131559137;
            
            // aapt resource value: 0x7f0d02e2
            public const int sp_check_interval = 2131559138;
            
            // aapt resource value: 0x7f0d02e3
            public const int sp_currency = 2131559139;
            
            // aapt resource value: 0x7f0d02e4
            public const int sp_current_country = 2131559140;
            
            // aapt resource value: 0x7f0d02e5
            public const int sp_driver_age = 2131559141;
            
            // aapt resource value: 0x7f0d02e6
            public const int sp_drop_off_time = 2131559142;
            
            // aapt resource value: 0x7f0d02e7
            public const int sp_home_country = 2131559143;
            
            // aapt resource value: 0x7f0d02e8
            public const int sp_pick_up_time = 2131559144;
            
            // aapt resource value: 0x7f0d02e9
            public const int spinner_car_type = 2131559145;
            
            // aapt resource value: 0x7f0d02ea
            public const int spinner_driver_age = 2131559146;
            
            // aapt resource value: 0x7f0d02eb
            public const int spinner_flightclass = 2131559147;
            
            // aapt resource value: 0x7f0d02ec
            public const int spinner_form_cruise_day = 2131559148;
            
            // aapt resource value: 0x7f0d02ed
            public const int spinner_form_cruise_departure_month = 2131559149;
            
            // aapt resource value: 0x7f0d02ee
            public const int spinner_form_cruise_departure_port = 2131559150;
            
            // aapt resource value: 0x7f0d02ef
            public const int spinner_form_cruise_destination = 2131559151;
            
            // aapt resource value: 0x7f0d02f0
            public const int spinner_form_cruise_length = 2131559152;
            
            // aapt resource value: 0x7f0d02f1
            public const int spinner_form_cruise_line = 2131559153;
            
            // aapt resource value: 0x7f0d02f2
            public const int spinner_form_cruise_ship = 2131559154;
            
            // aapt resource value: 0x7f0d02f3
            public const int sw_allow_location = 2131559155;
            
            // aapt resource value: 0x7f0d02f4
            public const int sw_set_persistent_always_show_notificationTest = 2131559156;
            
            // aapt resource value: 0x7f0d02f5
            public const int t_package_flight_car = 2131559157;
            
            // aapt resource value: 0x7f0d02f6
            public const int t_package_flight_hotel = 2131559158;
            
            // aapt resource value: 0x7f0d02f7
            public const int t_package_flight_hotel_car = 2131559159;
            
            // aapt resource value: 0x7f0d02f8
            public const int tag_icon = 2131559160;
            
            // aapt resource value: 0x7f0d02f9
            public const int tag_rate_position = 2131559161;
            
            // aapt resource value: 0x7f0d02fa
            public const int tag_site_form_hash = 2131559162;
            
            // aapt resource value: 0x7f0d02fb
            public const int tag_site_id = 2131559163;
            
            // aapt resource value: 0x7f0d02fc
            public const int tag_site_is_visited = 2131559164;
            
            // aapt resource value: 0x7f0d02fd
            public const int text_form_cruise_day = 2131559165;
            
            // aapt resource value: 0x7f0d02fe
            public const int text_form_cruise_departure_month = 2131559166;
            
            // aapt resource value: 0x7f0d02ff
            public const int text_form_cruise_departure_port = 2131559167;
            
            // aapt resource value: 0x7f0d0300
            public const int text_form_cruise_destination = 2131559168;
            
            // aapt resource value: 0x7f0d0301
            public const int text_form_cruise_length = 2131559169;
            
            // aapt resource value: 0x7f0d0302
            public const int text_form_cruise_line = 2131559170;
            
            // aapt resource value: 0x7f0d0303
            public const int text_form_cruise_ship = 2131559171;
            
            // aapt resource value: 0x7f0d0304
            public const int textFlyingFrom = 2131559172;
            
            // aapt resource value: 0x7f0d0305
            public const int textFlyingFromClear = 2131559173;
            
            // aapt resource value: 0x7f0d0306
            public const int textFlyingTo = 2131559174;
            
            // aapt resource value: 0x7f0d0307
            public const int textFlyingToClear = 2131559175;
            
            // aapt resource value: 0x7f0d0308
            public const int tv = 2131559176;
            
            // aapt resource value: 0x7f0d0309
            public const int tv_adults = 2131559177;
            
            // aapt resource value: 0x7f0d030a
            public const int tv_car_type = 2131559178;
            
            // aapt resource value: 0x7f0d030b
            public const int tv_children = 2131559179;
            
            // aapt resource value: 0x7f0d030c
            public const int tv_driver_age = 2131559180;
            
            // aapt resource value: 0x7f0d030d
            public const int tv_drop_off_date = 2131559181;
            
            // aapt resource value: 0x7f0d030e
            public const int tv_drop_off_time = 2131559182;
            
            // aapt resource value: 0x7f0d030f
            public const int tv_footer = 2131559183;
            
            // aapt resource value: 0x7f0d0310
            public const int tv_from_0 = 2131559184;
            
            // aapt resource value: 0x7f0d0311
            public const int tv_hospitality_check_in = 2131559185;
            
            // aapt resource value: 0x7f0d0312
            public const int tv_hospitality_check_out = 2131559186;
            
            // aapt resource value: 0x7f0d0313
            public const int tv_item = 2131559187;
            
            // aapt resource value: 0x7f0d0314
            public const int tv_item2 = 2131559188;
            
            // aapt resource value: 0x7f0d0315
            public const int tv_navigation_system = 2131559189;
            
            // aapt resource value: 0x7f0d0316
            public const int tv_pick_up_date = 2131559190;
            
            // aapt resource value: 0x7f0d0317
            public const int tv_pick_up_time = 2131559191;
            
            // aapt resource value: 0x7f0d0318
            public const int tv_rate = 2131559192;
            
            // aapt resource value: 0x7f0d0319
            public const int tv_rate_content = 2131559193;
            
            // aapt resource value: 0x7f0d031a
            public const int tv_special_equipment = 2131559194;
            
            // aapt resource value: 0x7f0d031b
            public const int tv_text = 2131559195;
            
            // aapt resource value: 0x7f0d031c
            public const int TvFirstDate = 2131559196;
            
            // aapt resource value: 0x7f0d031d
            public const int tvFlyingFrom4 = 2131559197;
            
            // aapt resource value: 0x7f0d031e
            public const int tvFlyingFrom5 = 2131559198;
            
            // aapt resource value: 0x7f0d031f
            public const int TvSecondDate = 2131559199;
            
            // aapt resource value: 0x7f0d0320
            public const int txt_allow_location = 2131559200;
            
            // aapt resource value: 0x7f0d0321
            public const int txt_app_version = 2131559201;
            
            // aapt resource value: 0x7f0d0322
            public const int txt_app_version_string = 2131559202;
            
            // aapt resource value: 0x7f0d0323
            public const int txt_bottom_menu_my_picks = 2131559203;
            
            // aapt resource value: 0x7f0d0324
            public const int txt_bottom_menu_plus = 2131559204;
            
            // aapt resource value: 0x7f0d0325
            public const int txt_car_driver_age_label = 2131559205;
            
            // aapt resource value: 0x7f0d0326
            public const int txt_check_interval = 2131559206;
            
            // aapt resource value: 0x7f0d0327
            public const int txt_currency = 2131559207;
            
            // aapt resource value: 0x7f0d0328
            public const int txt_current_country = 2131559208;
            
            // aapt resource value: 0x7f0d0329
            public const int txt_dont_show_again = 2131559209;
            
            // aapt resource value: 0x7f0d032a
            public const int txt_flight_travelers_and_class_of_serivce = 2131559210;
            
            // aapt resource value: 0x7f0d032b
            public const int txt_help = 2131559211;
            
            // aapt resource value: 0x7f0d032c
            public const int txt_home_country = 2131559212;
            
            // aapt resource value: 0x7f0d032d
            public const int txt_rent_car_type_label = 2131559213;
            
            // aapt resource value: 0x7f0d032e
            public const int txt_search = 2131559214;
            
            // aapt resource value: 0x7f0d032f
            public const int txt_set_persistent_always_show_notification = 2131559215;
            
            // aapt resource value: 0x7f0d0330
            public const int txt_site_not_found = 2131559216;
            
            // aapt resource value: 0x7f0d0331
            public const int txt_travelers_main = 2131559217;
            
            // aapt resource value: 0x7f0d0332
            public const int txtPersistentCross = 2131559218;
            
            // aapt resource value: 0x7f0d0333
            public const int txtPersistentName = 2131559219;
            
            // aapt resource value: 0x7f0d0334
            public const int value = 2131559220;
            
            // aapt resource value: 0x7f0d0335
            public const int webview_panel = 2131559221;
            
            // aapt resource value: 0x7f0d0336
            public const int wv_link = 2131559222;
            
            static Id() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Id() {
            }
        }
        
        public class Layout {
            
            // aapt resource value: 0x7f040000
            public const int abc_action_bar_title_item = 2130968576;
            
            // aapt resource value: 0x7f040001
            public const int abc_action_bar_up_container = 2130968577;
            
            // aapt resource value: 0x7f040002
            public const int abc_action_menu_item_layout = 2130968578;
            
            // aapt resource value: 0x7f040003
            public const int abc_action_menu_layout = 2130968579;
            
            // aapt resource value: 0x7f040004
            public const int abc_action_mode_bar = 2130968580;
            
            // aapt resource value: 0x7f040005
            public const int abc_action_mode_close_item_material = 2130968581;
            
            // aapt resource value: 0x7f040006
            public const int abc_activity_chooser_view = 2130968582;
            
            // aapt resource value: 0x7f040007
            public const int abc_activity_chooser_view_list_item = 2130968583;
            
            // aapt resource value: 0x7f040008
            public const int abc_alert_dialog_button_bar_material = 2130968584;
            
            // aapt resource value: 0x7f040009
            public const int abc_alert_dialog_material = 2130968585;
            
            // aapt resource value: 0x7f04000a
            public const int abc_alert_dialog_title_material = 2130968586;
            
            // aapt resource value: 0x7f04000b
            public const int abc_dialog_title_material = 2130968587;
            
            // aapt resource value: 0x7f04000c
            public const int abc_expanded_menu_layout = 2130968588;
            
            // aapt resource value: 0x7f04000d
            public const int abc_list_menu_item_checkbox = 2130968589;
            
            // aapt resource value: 0x7f04000e
            public const int abc_list_menu_item_icon = 2130968590;
            
            // aapt resource value: 0x7f04000f
            public const int abc_list_menu_item_layout = 2130968591;
            
            // aapt resource value: 0x7f040010
            public const int abc_list_menu_item_radio = 2130968592;
            
            // aapt resource value: 0x7f040011
            public const int abc_popup_menu_header_item_layout = 2130968593;
            
            // aapt resource value: 0x7f040012
            public const int abc_popup_menu_item_layout = 2130968594;
            
            // aapt resource value: 0x7f040013
            public const int abc_screen_content_include = 2130968595;
            
            // aapt resource value: 0x7f040014
            public const int abc_screen_simple = 2130968596;
            
            // aapt resource value: 0x7f040015
            public const int abc_screen_simple_overlay_action_mode = 2130968597;
            
            // aapt resource value: 0x7f040016
            public const int abc_screen_toolbar = 2130968598;
            
            // aapt resource value: 0x7f040017
            public const int abc_search_dropdown_item_icons_2line = 2130968599;
            
            // aapt resource value: 0x7f040018
            public const int abc_search_view = 2130968600;
            
            // aapt resource value: 0x7f040019
            public const int abc_select_dialog_material = 2130968601;
            
            // aapt resource value: 0x7f04001a
            public const int activity_main = 2130968602;
            
            // aapt resource value: 0x7f04001b
            public const int adapter_airport_item = 2130968603;
            
            // aapt resource value: 0x7f04001c
            public const int adapter_city_item = 2130968604;
            
            // aapt resource value: 0x7f04001d
            public const int bottom_menu = 2130968605;
            
            // aapt resource value: 0x7f04001e
            public const int calendar = 2130968606;
            
            // aapt resource value: 0x7f04001f
            public const int com_facebook_activity_layout = 2130968607;
            
            // aapt resource value: 0x7f040020
            public const int com_facebook_device_auth_dialog_fragment = 2130968608;
            
            // aapt resource value: 0x7f040021
            public const int com_facebook_login_fragment = 2130968609;
            
            // aapt resource value: 0x7f040022
            public const int com_facebook_smart_device_dialog_fragment = 2130968610;
            
            // aapt resource value: 0x7f040023
            public const int com_facebook_tooltip_bubble = 2130968611;
            
            // aapt resource value: 0x7f040024
            public const int design_bottom_navigation_item = 2130968612;
            
            // aapt resource value: 0x7f040025
            public const int design_bottom_sheet_dialog = 2130968613;
            
            // aapt resource value: 0x7f040026
            public const int design_layout_snackbar = 2130968614;
            
            // aapt resource value: 0x7f040027
            public const int design_layout_snackbar_include = 2130968615;
            
            // aapt resource value: 0x7f040028
            public const int design_layout_tab_icon = 2130968616;
            
            // aapt resource value: 0x7f040029
            public const int design_layout_tab_text = 2130968617;
            
            // aapt resource value: 0x7f04002a
            public const int design_menu_item_action_area = 2130968618;
            
            // aapt resource value: 0x7f04002b
            public const int design_navigation_item = 2130968619;
            
            // aapt resource value: 0x7f04002c
            public const int design_navigation_item_header = 2130968620;
            
            // aapt resource value: 0x7f04002d
            public const int design_navigation_item_separator = 2130968621;
            
            // aapt resource value: 0x7f04002e
            public const int design_navigation_item_subheader = 2130968622;
            
            // aapt resource value: 0x7f04002f
            public const int design_navigation_menu = 2130968623;
            
            // aapt resource value: 0x7f040030
            public const int design_navigation_menu_item = 2130968624;
            
            // aapt resource value: 0x7f040031
            public const int design_text_input_password_icon = 2130968625;
            
            // aapt resource value: 0x7f040032
            public const int dialog_view = 2130968626;
            
            // aapt resource value: 0x7f040033
            public const int fragment_email_dialog = 2130968627;
            
            // aapt resource value: 0x7f040034
            public const int fragment_form = 2130968628;
            
            // aapt resource value: 0x7f040035
            public const int fragment_form_car = 2130968629;
            
            // aapt resource value: 0x7f040036
            public const int fragment_form_cruise = 2130968630;
            
            // aapt resource value: 0x7f040037
            public const int fragment_form_flight = 2130968631;
            
            // aapt resource value: 0x7f040038
            public const int fragment_form_hotel = 2130968632;
            
            // aapt resource value: 0x7f040039
            public const int fragment_form_package = 2130968633;
            
            // aapt resource value: 0x7f04003a
            public const int fragment_home = 2130968634;
            
            // aapt resource value: 0x7f04003b
            public const int fragment_link = 2130968635;
            
            // aapt resource value: 0x7f04003c
            public const int fragment_rate = 2130968636;
            
            // aapt resource value: 0x7f04003d
            public const int fragment_rate_dialog = 2130968637;
            
            // aapt resource value: 0x7f04003e
            public const int fragment_settings = 2130968638;
            
            // aapt resource value: 0x7f04003f
            public const int fragment_skin_dialog = 2130968639;
            
            // aapt resource value: 0x7f040040
            public const int grid_current_alert = 2130968640;
            
            // aapt resource value: 0x7f040041
            public const int list_view_browser_sites_item = 2130968641;
            
            // aapt resource value: 0x7f040042
            public const int list_view_history_query_item = 2130968642;
            
            // aapt resource value: 0x7f040043
            public const int list_view_sites_item = 2130968643;
            
            // aapt resource value: 0x7f040044
            public const int listitem = 2130968644;
            
            // aapt resource value: 0x7f040045
            public const int merge_button_go = 2130968645;
            
            // aapt resource value: 0x7f040046
            public const int merge_form_flight_multicity_2 = 2130968646;
            
            // aapt resource value: 0x7f040047
            public const int merge_form_flight_multicity_3 = 2130968647;
            
            // aapt resource value: 0x7f040048
            public const int merge_form_flight_multicity_4 = 2130968648;
            
            // aapt resource value: 0x7f040049
            public const int merge_form_flight_multicity_5 = 2130968649;
            
            // aapt resource value: 0x7f04004a
            public const int merge_travelers = 2130968650;
            
            // aapt resource value: 0x7f04004b
            public const int merge_web_view_left = 2130968651;
            
            // aapt resource value: 0x7f04004c
            public const int merge_web_view_right = 2130968652;
            
            // aapt resource value: 0x7f04004d
            public const int messenger_button_send_blue_large = 2130968653;
            
            // aapt resource value: 0x7f04004e
            public const int messenger_button_send_blue_round = 2130968654;
            
            // aapt resource value: 0x7f04004f
            public const int messenger_button_send_blue_small = 2130968655;
            
            // aapt resource value: 0x7f040050
            public const int messenger_button_send_white_large = 2130968656;
            
            // aapt resource value: 0x7f040051
            public const int messenger_button_send_white_round = 2130968657;
            
            // aapt resource value: 0x7f040052
            public const int messenger_button_send_white_small = 2130968658;
            
            // aapt resource value: 0x7f040053
            public const int notification_action = 2130968659;
            
            // aapt resource value: 0x7f040054
            public const int notification_action_tombstone = 2130968660;
            
            // aapt resource value: 0x7f040055
            public const int notification_media_action = 2130968661;
            
            // aapt resource value: 0x7f040056
            public const int notification_media_cancel_action = 2130968662;
            
            // aapt resource value: 0x7f040057
            public const int notification_template_big_media = 2130968663;
            
            // aapt resource value: 0x7f040058
            public const int notification_template_big_media_custom = 2130968664;
            
            // aapt resource value: 0x7f040059
            public const int notification_template_big_media_narrow = 2130968665;
            
            // aapt resource value: 0x7f04005a
            public const int notification_template_big_media_narrow_custom = 2130968666;
            
            // aapt resource value: 0x7f04005b
            public const int notification_template_custom_big = 2130968667;
            
            // aapt resource value: 0x7f04005c
            public const int notification_template_icon_group = 2130968668;
            
            // aapt resource value: 0x7f04005d
            public const int notification_template_lines_media = 2130968669;
            
            // aapt resource value: 0x7f04005e
            public const int notification_template_media = 2130968670;
            
            // aapt resource value: 0x7f04005f
            public const int notification_template_media_custom = 2130968671;
            
            // aapt resource value: 0x7f040060
            public const int notification_template_part_chronometer = 2130968672;
            
            // aapt resource value: 0x7f040061
            public const int notification_template_part_time = 2130968673;
            
            // aapt resource value: 0x7f040062
            public const int number_picker_layout = 2130968674;
            
            // aapt resource value: 0x7f040063
            public const int number_picker_layout_flight = 2130968675;
            
            // aapt resource value: 0x7f040064
            public const int number_picker_layout_rating = 2130968676;
            
            // aapt resource value: 0x7f040065
            public const int number_picker_travelers = 2130968677;
            
            // aapt resource value: 0x7f040066
            public const int pager_item = 2130968678;
            
            // aapt resource value: 0x7f040067
            public const int progress = 2130968679;
            
            // aapt resource value: 0x7f040068
            public const int room_item = 2130968680;
            
            // aapt resource value: 0x7f040069
            public const int safe_number_picker = 2130968681;
            
            // aapt resource value: 0x7f04006a
            public const int select_dialog_item_material = 2130968682;
            
            // aapt resource value: 0x7f04006b
            public const int select_dialog_multichoice_material = 2130968683;
            
            // aapt resource value: 0x7f04006c
            public const int select_dialog_singlechoice_material = 2130968684;
            
            // aapt resource value: 0x7f04006d
            public const int slide_menu = 2130968685;
            
            // aapt resource value: 0x7f04006e
            public const int spinner_dropdown_item = 2130968686;
            
            // aapt resource value: 0x7f04006f
            public const int spinner_dropdown_item_right = 2130968687;
            
            // aapt resource value: 0x7f040070
            public const int spinner_flight_class = 2130968688;
            
            // aapt resource value: 0x7f040071
            public const int spinner_item = 2130968689;
            
            // aapt resource value: 0x7f040072
            public const int SplashScreen = 2130968690;
            
            // aapt resource value: 0x7f040073
            public const int support_simple_spinner_dropdown_item = 2130968691;
            
            // aapt resource value: 0x7f040074
            public const int tooltip = 2130968692;
            
            // aapt resource value: 0x7f040075
            public const int view_holder_item_results = 2130968693;
            
            // aapt resource value: 0x7f040076
            public const int activity_splashscreen = 2130968694;
            
            // aapt resource value: 0x7f040077
            public const int container_adults_children = 2130968695;
            
            // aapt resource value: 0x7f040078
            public const int content_form_package = 2130968696;
            
            // aapt resource value: 0x7f040079
            public const int dialog_email = 2130968697;
            
            // aapt resource value: 0x7f04007a
            public const int dialog_rate = 2130968698;
            
            // aapt resource value: 0x7f04007b
            public const int f_form = 2130968699;
            
            // aapt resource value: 0x7f04007c
            public const int Form_Hotel_CC_FromTo = 2130968700;
            
            // aapt resource value: 0x7f04007d
            public const int FragmentForm = 2130968701;
            
            // aapt resource value: 0x7f04007f
            public const int InflinerFormFlight = 2130968703;
            
            // aapt resource value: 0x7f040080
            public const int inliner_number_picker = 2130968704;
            
            // aapt resource value: 0x7f040081
            public const int inliner_spinner_header = 2130968705;
            
            // aapt resource value: 0x7f040082
            public const int inliner_spinner_item = 2130968706;
            
            // aapt resource value: 0x7f040083
            public const int item_history_query = 2130968707;
            
            // aapt resource value: 0x7f040084
            public const int item_new_trip_locations = 2130968708;
            
            // aapt resource value: 0x7f040085
            public const int item_place = 2130968709;
            
            // aapt resource value: 0x7f040086
            public const int item_results = 2130968710;
            
            // aapt resource value: 0x7f040087
            public const int item_search_sites = 2130968711;
            
            // aapt resource value: 0x7f040088
            public const int item_search_sites_add = 2130968712;
            
            // aapt resource value: 0x7f040089
            public const int item_string_spinner = 2130968713;
            
            // aapt resource value: 0x7f04008a
            public const int item_string_spinner_dropdown = 2130968714;
            
            // aapt resource value: 0x7f04008b
            public const int NumberPicker = 2130968715;
            
            // aapt resource value: 0x7f04008c
            public const int numberpicker_custom_view = 2130968716;
            
            // aapt resource value: 0x7f04008d
            public const int page_form_cruise_fields = 2130968717;
            
            // aapt resource value: 0x7f04008e
            public const int PersistentQueryItem = 2130968718;
            
            // aapt resource value: 0x7f040092
            public const int spinner = 2130968722;
            
            // aapt resource value: 0x7f040093
            public const int spinner_custom_dropdown_item = 2130968723;
            
            // aapt resource value: 0x7f040094
            public const int spinner_dropdown = 2130968724;
            
            // aapt resource value: 0x7f040095
            public const int spinner_dropdown_example = 2130968725;
            
            // aapt resource value: 0x7f040096
            public const int spinner_row_dropdown = 2130968726;
            
            // aapt resource value: 0x7f040097
            public const int spinner_row_selected = 2130968727;
            
            // aapt resource value: 0x7f040098
            public const int support_simple_spinner_dropdown_custom_item = 2130968728;
            
            // aapt resource value: 0x7f040099
            public const int view_safenumberpicker = 2130968729;
            
            // aapt resource value: 0x7f04009a
            public const int view_spinner_dropdown_item = 2130968730;
            
            // aapt resource value: 0x7f04009b
            public const int view_spinner_item = 2130968731;
            
            static Layout() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Layout() {
            }
        }
        
        public class Mipmap {
            
            // aapt resource value: 0x7f030000
            public const int ic_launcher = 2130903040;
            
            // aapt resource value: 0x7f030001
            public const int icon_round_car_where = 2130903041;
            
            static Mipmap() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Mipmap() {
            }
        }
        
        public class Integer
        {
            
            // aapt resource value: 0x7f090001
            public const int abc_config_activityDefaultDur = 2131296257;
            
            // aapt resource value: 0x7f090002
            public const int abc_config_activityShortDur = 2131296258;
            
            // aapt resource value: 0x7f090006
            public const int app_bar_elevation_anim_duration = 2131296262;
            
            // aapt resource value: 0x7f090007
            public const int bottom_sheet_slide_duration = 2131296263;
            
            // aapt resource value: 0x7f090003
            public const int cancel_button_image_alpha = 2131296259;
            
            // aapt resource value: 0x7f090004
            public const int config_tooltipAnimTime = 2131296260;
            
            // aapt resource value: 0x7f090005
            public const int design_snackbar_text_max_lines = 2131296261;
            
            // aapt resource value: 0x7f090000
            public const int google_play_services_version = 2131296256;
            
            // aapt resource value: 0x7f090008
            public const int hide_password_duration = 2131296264;
            
            // aapt resource value: 0x7f09000b
            public const int maxLength = 2131296267;
            
            // aapt resource value: 0x7f090009
            public const int show_password_duration = 2131296265;
            
            // aapt resource value: 0x7f09000a
            public const int status_bar_notification_info_maxnum = 2131296266;
            static Integer()
            {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Integer() {
            }
        }
        
        public class String {
            
            // aapt resource value: 0x7f06005b
            public const int FBAppId = 2131230811;
            
            // aapt resource value: 0x7f060030
            public const int abc_action_bar_home_description = 2131230768;
            
            // aapt resource value: 0x7f060031
            public const int abc_action_bar_up_description = 2131230769;
            
            // aapt resource value: 0x7f060032
            public const int abc_action_menu_overflow_description = 2131230770;
            
            // aapt resource value: 0x7f060033
            public const int abc_action_mode_done = 2131230771;
            
            // aapt resource value: 0x7f060034
            public const int abc_activity_chooser_view_see_all = 2131230772;
            
            // aapt resource value: 0x7f060035
            public const int abc_activitychooserview_choose_application = 2131230773;
            
            // aapt resource value: 0x7f060036
            public const int abc_capital_off = 2131230774;
            
            // aapt resource value: 0x7f060037
            public const int abc_capital_on = 2131230775;
            
            // aapt resource value: 0x7f060042
            public const int abc_font_family_body_1_material = 2131230786;
            
            // aapt resource value: 0x7f060043
            public const int abc_font_family_body_2_material = 2131230787;
            
            // aapt resource value: 0x7f060044
            public const int abc_font_family_button_material = 2131230788;
            
            // aapt resource value: 0x7f060045
            public const int abc_font_family_caption_material = 2131230789;
            
            // aapt resource value: 0x7f060046
            public const int abc_font_family_display_1_material = 2131230790;
            
            // aapt resource value: 0x7f060047
            public const int abc_font_family_display_2_material = 2131230791;
            
            // aapt resource value: 0x7f060048
            public const int abc_font_family_display_3_material = 2131230792;
            
            // aapt resource value: 0x7f060049
            public const int abc_font_family_display_4_material = 2131230793;
            
            // aapt resource value: 0x7f06004a
            public const int abc_font_family_headline_material = 2131230794;
            
            // aapt resource value: 0x7f06004b
            public const int abc_font_family_menu_material = 2131230795;
            
            // aapt resource value: 0x7f06004c
            public const int abc_font_family_subhead_material = 2131230796;
            
            // aapt resource value: 0x7f06004d
            public const int abc_font_family_title_material = 2131230797;
            
            // aapt resource value: 0x7f060038
            public const int abc_search_hint = 2131230776;
            
            // aapt resource value: 0x7f060039
            public const int abc_searchview_description_clear = 2131230777;
            
            // aapt resource value: 0x7f06003a
            public const int abc_searchview_description_query = 2131230778;
            
            // aapt resource value: 0x7f06003b
            public const int abc_searchview_description_search = 2131230779;
            
            // aapt resource value: 0x7f06003c
            public const int abc_searchview_description_submit = 2131230780;
            
            // aapt resource value: 0x7f06003d
            public const int abc_searchview_description_voice = 2131230781;
            
            // aapt resource value: 0x7f06003e
            public const int abc_shareactionprovider_share_with = 2131230782;
            
            // aapt resource value: 0x7f06003f
            public const int abc_shareactionprovider_share_with_application = 2131230783;
            
            // aapt resource value: 0x7f060040
            public const int abc_toolbar_collapse_description = 2131230784;
            
            // aapt resource value: 0x7f06005a
            public const int app_name = 2131230810;
            
            // aapt resource value: 0x7f06004e
            public const int appbar_scrolling_view_behavior = 2131230798;
            
            // aapt resource value: 0x7f06004f
            public const int bottom_sheet_behavior = 2131230799;
            
            // aapt resource value: 0x7f060050
            public const int character_counter_pattern = 2131230800;
            
            // aapt resource value: 0x7f060018
            public const int com_facebook_device_auth_instructions = 2131230744;
            
            // aapt resource value: 0x7f060019
            public const int com_facebook_image_download_unknown_error = 2131230745;
            
            // aapt resource value: 0x7f06001a
            public const int com_facebook_internet_permission_error_message = 2131230746;
            
            // aapt resource value: 0x7f06001b
            public const int com_facebook_internet_permission_error_title = 2131230747;
            
            // aapt resource value: 0x7f06001c
            public const int com_facebook_like_button_liked = 2131230748;
            
            // aapt resource value: 0x7f06001d
            public const int com_facebook_like_button_not_liked = 2131230749;
            
            // aapt resource value: 0x7f06001e
            public const int com_facebook_loading = 2131230750;
            
            // aapt resource value: 0x7f06001f
            public const int com_facebook_loginview_cancel_action = 2131230751;
            
            // aapt resource value: 0x7f060020
            public const int com_facebook_loginview_log_in_button = 2131230752;
            
            // aapt resource value: 0x7f060021
            public const int com_facebook_loginview_log_in_button_continue = 2131230753;
            
            // aapt resource value: 0x7f060022
            public const int com_facebook_loginview_log_in_button_long = 2131230754;
            
            // aapt resource value: 0x7f060023
            public const int com_facebook_loginview_log_out_action = 2131230755;
            
            // aapt resource value: 0x7f060024
            public const int com_facebook_loginview_log_out_button = 2131230756;
            
            // aapt resource value: 0x7f060025
            public const int com_facebook_loginview_logged_in_as = 2131230757;
            
            // aapt resource value: 0x7f060026
            public const int com_facebook_loginview_logged_in_using_facebook = 2131230758;
            
            // aapt resource value: 0x7f060027
            public const int com_facebook_send_button_text = 2131230759;
            
            // aapt resource value: 0x7f060028
            public const int com_facebook_share_button_text = 2131230760;
            
            // aapt resource value: 0x7f060029
            public const int com_facebook_smart_device_instructions = 2131230761;
            
            // aapt resource value: 0x7f06002a
            public const int com_facebook_smart_device_instructions_or = 2131230762;
            
            // aapt resource value: 0x7f06002b
            public const int com_facebook_smart_login_confirmation_cancel = 2131230763;
            
            // aapt resource value: 0x7f06002c
            public const int com_facebook_smart_login_confirmation_continue_as = 2131230764;
            
            // aapt resource value: 0x7f06002d
            public const int com_facebook_smart_login_confirmation_title = 2131230765;
            
            // aapt resource value: 0x7f06002e
            public const int com_facebook_tooltip_default = 2131230766;
            
            // aapt resource value: 0x7f060008
            public const int common_google_play_services_enable_button = 2131230728;
            
            // aapt resource value: 0x7f060009
            public const int common_google_play_services_enable_text = 2131230729;
            
            // aapt resource value: 0x7f06000a
            public const int common_google_play_services_enable_title = 2131230730;
            
            // aapt resource value: 0x7f06000b
            public const int common_google_play_services_install_button = 2131230731;
            
            // aapt resource value: 0x7f06000c
            public const int common_google_play_services_install_text = 2131230732;
            
            // aapt resource value: 0x7f06000d
            public const int common_google_play_services_install_title = 2131230733;
            
            // aapt resource value: 0x7f06000e
            public const int common_google_play_services_notification_ticker = 2131230734;
            
            // aapt resource value: 0x7f060007
            public const int common_google_play_services_unknown_issue = 2131230727;
            
            // aapt resource value: 0x7f06000f
            public const int common_google_play_services_unsupported_text = 2131230735;
            
            // aapt resource value: 0x7f060010
            public const int common_google_play_services_update_button = 2131230736;
            
            // aapt resource value: 0x7f060011
            public const int common_google_play_services_update_text = 2131230737;
            
            // aapt resource value: 0x7f060012
            public const int common_google_play_services_update_title = 2131230738;
            
            // aapt resource value: 0x7f060013
            public const int common_google_play_services_updating_text = 2131230739;
            
            // aapt resource value: 0x7f060014
            public const int common_google_play_services_wear_update_text = 2131230740;
            
            // aapt resource value: 0x7f060015
            public const int common_open_on_phone = 2131230741;
            
            // aapt resource value: 0x7f060016
            public const int common_signin_button_text = 2131230742;
            
            // aapt resource value: 0x7f060017
            public const int common_signin_button_text_long = 2131230743;
            
            // aapt resource value: 0x7f060002
            public const int default_web_client_id = 2131230722;
            
            // aapt resource value: 0x7f060057
            public const int fab_scroll_shrink_grow_autohide_behavior = 2131230807;
            
            // aapt resource value: 0x7f060003
            public const int firebase_database_url = 2131230723;
            
            // aapt resource value: 0x7f060000
            public const int gcm_defaultSenderId = 2131230720;
            
            // aapt resource value: 0x7f060004
            public const int google_api_key = 2131230724;
            
            // aapt resource value: 0x7f060001
            public const int google_app_id = 2131230721;
            
            // aapt resource value: 0x7f060005
            public const int google_crash_reporting_api_key = 2131230725;
            
            // aapt resource value: 0x7f060006
            public const int google_storage_bucket = 2131230726;
            
            // aapt resource value: 0x7f060059
            public const int hello = 2131230809;
            
            // aapt resource value: 0x7f06002f
            public const int messenger_send_button_text = 2131230767;
            
            // aapt resource value: 0x7f060051
            public const int password_toggle_content_description = 2131230801;
            
            // aapt resource value: 0x7f060052
            public const int path_password_eye = 2131230802;
            
            // aapt resource value: 0x7f060053
            public const int path_password_eye_mask_strike_through = 2131230803;
            
            // aapt resource value: 0x7f060054
            public const int path_password_eye_mask_visible = 2131230804;
            
            // aapt resource value: 0x7f060055
            public const int path_password_strike_through = 2131230805;
            
            // aapt resource value: 0x7f06005c
            public const int rate_tag_id = 2131230812;
            
            // aapt resource value: 0x7f060041
            public const int search_menu_title = 2131230785;
            
            // aapt resource value: 0x7f060056
            public const int status_bar_notification_info_overflow = 2131230806;
            
            // aapt resource value: 0x7f06005f
            public const int tag_key_site_form_hash = 2131230815;
            
            // aapt resource value: 0x7f060060
            public const int tag_key_site_icon = 2131230816;
            
            // aapt resource value: 0x7f06005d
            public const int tag_key_site_id = 2131230813;
            
            // aapt resource value: 0x7f06005e
            public const int tag_key_site_is_visited = 2131230814;
            
            // aapt resource value: 0x7f060058
            public const int view_scroll_translation_autohide_behavior = 2131230808;
            static String() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private String() {
            }
        }
        
        public class Style {
            
            // aapt resource value: 0x7f0b0000
            public const int MyTheme = 2131427328;
            
            // aapt resource value: 0x7f0b0001
            public const int MyTheme_Gray = 2131427329;
            
            // aapt resource value: 0x7f0b0002
            public const int MyTheme_DarkGray = 2131427330;
            
            // aapt resource value: 0x7f0b0003
            public const int MyTheme_Blue = 2131427331;
            
            // aapt resource value: 0x7f0b0004
            public const int Theme_Custom_Dialog = 2131427332;
            
            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        
        public class Xml {
            
            // aapt resource value: 0x7f070000
            public const int Empty = 2131165184;
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
        
        public class Attribute {
            
            // aapt resource value: 0x7f010000
            public const int internalLabel = 2130771968;
            
            // aapt resource value: 0x7f010001
            public const int internalLayout = 2130771969;
            
            // aapt resource value: 0x7f010002
            public const int internalMax = 2130771970;
            
            // aapt resource value: 0x7f010003
            public const int internalMin = 2130771971;
            
            // aapt resource value: 0x7f010004
            public const int internalUnit = 2130771972;
            
            // aapt resource value: 0x7f010005
            public const int internalValue = 2130771973;
            
            static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Attribute() {
            }
        }
        
        public class Boolean {
            
            // aapt resource value: 0x7f050000
            public const int isTablet = 2131034112;
            
            static Boolean() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Boolean() {
            }
        }
        
        public class Color {
            
            // aapt resource value: 0x7f0c0000
            public const int BottomMenu = 2131492864;
            
            // aapt resource value: 0x7f0c0001
            public const int color_blue = 2131492865;
            
            // aapt resource value: 0x7f0c0002
            public const int color_gray = 2131492866;
            
            // aapt resource value: 0x7f0c0003
            public const int color_white = 2131492867;
            
            // aapt resource value: 0x7f0c0004
            public const int color_dark_gray = 2131492868;
            
            // aapt resource value: 0x7f0c0005
            public const int fenrolix_blue = 2131492869;
            
            static Color() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
        
        public class Dimension {
            
            // aapt resource value: 0x7f0a0000
            public const int containerMainForm_left_upper_height = 2131361792;
            
            // aapt resource value: 0x7f0a0001
            public const int fragment_container_main_padding_bottom = 2131361793;
            
            // aapt resource value: 0x7f0a0002
            public const int fragment_container_main_padding_left = 2131361794;
            
            // aapt resource value: 0x7f0a0003
            public const int fragment_container_main_padding_right = 2131361795;
            
            // aapt resource value: 0x7f0a0004
            public const int fragment_container_main_padding_top = 2131361796;
            
            // aapt resource value: 0x7f0a0005
            public const int fragment_results_container_height = 2131361797;
            
            // aapt resource value: 0x7f0a0006
            public const int fragment_results_container_width = 2131361798;
            
            // aapt resource value: 0x7f0a0007
            public const int left_right_head_both_side_width = 2131361799;
            
            // aapt resource value: 0x7f0a0008
            public const int left_right_head_one_side_fullscreen_rightmargin = 2131361800;
            
            // aapt resource value: 0x7f0a0009
            public const int left_right_head_one_side_fullscreen_width = 2131361801;
            
            // aapt resource value: 0x7f0a000a
            public const int left_right_head_one_side_rightmargin = 2131361802;
            
            // aapt resource value: 0x7f0a000b
            public const int micro_offset = 2131361803;
            
            // aapt resource value: 0x7f0a000c
            public const int small_offset = 2131361804;
            
            // aapt resource value: 0x7f0a000d
            public const int two_window_divider_width = 2131361805;
            
            static Dimension() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Dimension() {
            }
        }
        
        public class Drawable {
            
            // aapt resource value: 0x7f020000
            public const int ab_left_both = 2130837504;
            
            // aapt resource value: 0x7f020001
            public const int ab_left_fullscreen_red = 2130837505;
            
            // aapt resource value: 0x7f020002
            public const int ab_right_fullscreen = 2130837506;
            
            // aapt resource value: 0x7f020003
            public const int bell = 2130837507;
            
            // aapt resource value: 0x7f020004
            public const int bell_hovered = 2130837508;
            
            // aapt resource value: 0x7f020005
            public const int border_grey = 2130837509;
            
            // aapt resource value: 0x7f020006
            public const int border_transparent = 2130837510;
            
            // aapt resource value: 0x7f020007
            public const int btn_from_branches = 2130837511;
            
            // aapt resource value: 0x7f020008
            public const int btn_inliner_form_gotofrom = 2130837512;
            
            // aapt resource value: 0x7f020009
            public const int btn_inliner_form_oneway = 2130837513;
            
            // aapt resource value: 0x7f02000a
            public const int btn_inliner_form_roundtrip = 2130837514;
            
            // aapt resource value: 0x7f02000b
            public const int history_cruise_icon = 2130837515;
            
            // aapt resource value: 0x7f02000c
            public const int ic_package = 2130837516;
            
            // aapt resource value: 0x7f02000d
            public const int ic_shape_tab_select = 2130837517;
            
            // aapt resource value: 0x7f02000e
            public const int ic_shape_tab_unselect_last = 2130837518;
            
            // aapt resource value: 0x7f02000f
            public const int ic_shape_tab_unselect_middle = 2130837519;
            
            // aapt resource value: 0x7f020010
            public const int ico_flight = 2130837520;
            
            // aapt resource value: 0x7f020011
            public const int myAbout = 2130837521;
            
            // aapt resource value: 0x7f020012
            public const int myAboutDisaled = 2130837522;
            
            // aapt resource value: 0x7f020013
            public const int PersistentQuery = 2130837523;
            
            // aapt resource value: 0x7f020014
            public const int spinner_item_bottom_border = 2130837524;
            
            // aapt resource value: 0x7f020015
            public const int spinner_item_glow_line = 2130837525;
            
            // aapt resource value: 0x7f020016
            public const int spinner_item_white = 2130837526;
            
            // aapt resource value: 0x7f020017
            public const int window_bg = 2130837527;
            
            static Drawable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Drawable() {
            }
        }
        
        public class Styleable {
            
            public static int[] SafeNumberPicker = new int[] {
                    2130771968,
                    2130771969,
                    2130771970,
                    2130771971,
                    2130771972,
                    2130771973};
            
            // aapt resource value: 0
            public const int SafeNumberPicker_internalLabel = 0;
            
            // aapt resource value: 1
            public const int SafeNumberPicker_internalLayout = 1;
            
            // aapt resource value: 2
            public const int SafeNumberPicker_internalMax = 2;
            
            // aapt resource value: 3
            public const int SafeNumberPicker_internalMin = 3;
            
            // aapt resource value: 4
            public const int SafeNumberPicker_internalUnit = 4;
            
            // aapt resource value: 5
            public const int SafeNumberPicker_internalValue = 5;
            
            static Styleable() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Styleable() {
            }
        }
    }
}
#pragma warning restore 1591
