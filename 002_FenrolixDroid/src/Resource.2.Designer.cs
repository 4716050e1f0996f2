#pragma warning disable 1591

namespace Fenrolix.Droid
{
	public partial class Resource
	{
		
		public partial class Mipmap
		{
			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap()
			{
			}
		}
		
		public class String
		{
			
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
