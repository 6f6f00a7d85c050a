/*
 * Exposes theme resources from a MAUI ResourceDictionary to C# code as typed read-only properties.
 * Each property getter passes its own name, supplied by CallerMemberName, to one of three typed
 * helpers, and all three use GetResource for a single TryGetValue lookup on the Resources
 * dictionary. Nothing is cached, so every read looks up whatever dictionary is held at that
 * moment. A missing key is logged to the console and comes back as null. Strings and styles also
 * become null when the stored value has a different type, while colors are cast directly.
 */
using System.Runtime.CompilerServices;

namespace Lanrovo.Mobile.Theming
{
	// It's a fairly obscure MAUI recipe to get named resources from different themes into C# code

	public class NamedResources
	{
		/// <summary>
		/// The dictionary every property getter searches. Its setter is protected, so only this
		/// class and its subclasses can replace it. Because no values are stored, property reads
		/// after a replacement see the new dictionary.
		/// </summary>
		public ResourceDictionary Resources { get; protected set; }

		/// <summary>
		/// Each color property's own name is its resource key, so backgroundColor_1 looks up the
		/// key "backgroundColor_1". Renaming a property changes the key it reads, and the
		/// dictionary must hold an entry with exactly that spelling.
		/// </summary>
		public Color backgroundColor_1 => GetColorResource();
		public Color backgroundColor_2 => GetColorResource();
		public Color cardBackgroundColor_1 => GetColorResource();
		public Color cardBackgroundColor_2 => GetColorResource();
		public Color lanrovoRedColor => GetColorResource();
		public Color lanrovoWhite => GetColorResource();
		public Color tabBarUnSelectedTextColor_1 => GetColorResource();
		public Color tabBarUnSelectedTextColor_2 => GetColorResource();
		public Color separatorColor_1 => GetColorResource();
		public Color separatorColor_2 => GetColorResource();
		public Color lightBlack => GetColorResource();
		public Color lightBorder => GetColorResource();
		public Color darkSilver => GetColorResource();
		public Color darkGray => GetColorResource();
		public Color darkBlack => GetColorResource();
		public Color lightGray => GetColorResource();
		public Color soldOutBackgroundColor_2 => GetColorResource();
		public Color inactiveBorderColor_1 => GetColorResource();
		public Color viewedItemTextColor_1 => GetColorResource();
		public Color viewedItemTextColor_2 => GetColorResource();
		public Color darkWhite => GetColorResource();
		public Color lightDarkGray_1 => GetColorResource();
		public Color veryLightDarkGray => GetColorResource();

		/// <summary>
		/// String resources are read the same way as the colors. Names with _1 and _2 suffixes are
		/// separate keys. Nothing in this class picks one over the other, so callers choose which
		/// suffix to read.
		/// </summary>
		public string lock_1 => GetStringResource();
		public string lock_2 => GetStringResource();
		public string omniSearchImage_1 => GetStringResource();
		public string omniSearchImage_2 => GetStringResource();
		public string notificationOn_1 => GetStringResource();
		public string notificationOn_2 => GetStringResource();
		public string notificationOff_1 => GetStringResource();
		public string notificationOff_2 => GetStringResource();
		public string posterPlaceholder_1 => GetStringResource();
		public string posterPlaceholder_2 => GetStringResource();
		public string placeholder_lg_1 => GetStringResource();
		public string placeholder_lg_2 => GetStringResource();
		public string movieStillPlaceholder_1 => GetStringResource();
		public string movieStillPlaceholder_2 => GetStringResource();
		public string radio_on_1 => GetStringResource();
		public string radio_on_2 => GetStringResource();
		public string radio_off_1 => GetStringResource();
		public string radio_off_2 => GetStringResource();
		public string downArrowImage_1 => GetStringResource();
		public string downArrowImage_2 => GetStringResource();
		public string upArrowImage_1 => GetStringResource();
		public string upArrowImage_2 => GetStringResource();
		public string purchasesImage_1 => GetStringResource();
		public string purchasesImage_2 => GetStringResource();
		public string timerTicketsAndConcessionIcon_1 => GetStringResource();
		public string timerTicketsAndConcessionIcon_2 => GetStringResource();
		public string ticketIconMCP => GetStringResource();
		public string foodAndDrinkMoreImageMCP => GetStringResource();
		public string calendarIcon_1 => GetStringResource();
		public string calendarIcon_2 => GetStringResource();
		public string warningIcon_1 => GetStringResource();
		public string warningIcon_2 => GetStringResource();
		public string progress_bar_concession_off_1 => GetStringResource();
		public string progress_bar_concession_off_2 => GetStringResource();
		public string progress_bar_movietiecket_off_1 => GetStringResource();
		public string progress_bar_movietiecket_off_2 => GetStringResource();
		public string progress_bar_xd_off_1 => GetStringResource();
		public string progress_bar_xd_off_2 => GetStringResource();
		public string progress_bar_concessions_on => GetStringResource();
		public string progress_bar_movietiecket_on => GetStringResource();
		public string progress_bar_xd_on => GetStringResource();
		public string closeIcon_1 => GetStringResource();
		public string closeIcon_2 => GetStringResource();
		public string historyConcessions_1 => GetStringResource();
		public string historyConcessions_2 => GetStringResource();
		public string historyMovieClub_1 => GetStringResource();
		public string historyMovieClub_2 => GetStringResource();
		public string historyMovieRewards_1 => GetStringResource();
		public string historyMovieRewards_2 => GetStringResource();
		public string rewardStillPlaceholder_1 => GetStringResource();
		public string rewardStillPlaceholder_2 => GetStringResource();
		public string backIcon_1 => GetStringResource();
		public string backIcon_2 => GetStringResource();

		/// <summary>
		/// Unsuffixed colors are ordinary keys as well. A name here is looked up exactly as
		/// written, with no fallback to a _1 or _2 variant.
		/// </summary>
		public Color backgroundColor => GetColorResource();
		public Color cardBackgroundColor => GetColorResource();
		public Color badgeBackgroundColor => GetColorResource();
		public Color bodyTextColor => GetColorResource();
		public Color pendingItemBackgroundColor => GetColorResource();
		public Color showdateColor => GetColorResource();
		public Color toolbarBackgroundColor => GetColorResource();
		public Color toolbarTextColor => GetColorResource();
		public Color lightSilver => GetColorResource();
		/// <summary>
		/// These two do not look up their own names. toolbarIconColor_1 returns whatever
		/// lanrovoRedColor resolves to and toolbarIconColor_2 returns lanrovoWhite, so the
		/// dictionary needs no toolbarIconColor_1 or toolbarIconColor_2 entry.
		/// </summary>
		public Color toolbarIconColor_1 => lanrovoRedColor;
		public Color toolbarIconColor_2 => lanrovoWhite;
		public Color historyImageBorderColor => GetColorResource();
		public Color saleableColor => GetColorResource();
		public Color nonsaleableColor => GetColorResource();
		public Color presaleableColor => GetColorResource();
		public Color toastBackgroundColor => GetColorResource();
		public Color cornerRadiusBackgroundColor => GetColorResource();
		public Color notificationImageBackgroundColor => GetColorResource();
		public Color viewedItemTextColor => GetColorResource();
		public Color mcp_LightBlack => GetColorResource();
		public Color tabBarBackgroundColor => GetColorResource();

		/// <summary>
		/// A missing entry and a value that is not a string both come back as null here, so callers
		/// of these string properties get null, not an empty string.
		/// </summary>
		public string closeIcon => GetStringResource();
		public string omniSearchImage => GetStringResource();
		public string cc_visa => GetStringResource();
		public string cc_amex => GetStringResource();
		public string cc_mastercard => GetStringResource();
		public string cc_discover => GetStringResource();
		public string collapseImage => GetStringResource();
		public string expandImage => GetStringResource();
		public string favoriteImage_1 => GetStringResource();
		public string favoriteImage_2 => GetStringResource();
		public string unfavoriteImage_1 => GetStringResource();
		public string unfavoriteImage_2 => GetStringResource();
		public string timeSortInActiveImage_1 => GetStringResource();
		public string timeSortInActiveImage_2 => GetStringResource();
		public string timeSortActiveImage_1 => GetStringResource();
		public string timeSortActiveImage_2 => GetStringResource();
		public string ic_movie_sort_date_1 => GetStringResource();
		public string ic_movie_sort_active => GetStringResource();
		public string ic_movie_sort_active_1 => GetStringResource();
		public string ic_movie_sort_active_2 => GetStringResource();
		public string ic_movie_sort_date_inactive_1 => GetStringResource();
		public string ic_movie_sort_date_inactive_2 => GetStringResource();
		public string time_sort => GetStringResource();
		public string clockSortActive_1 => GetStringResource();
		public string clockSortActive_2 => GetStringResource();
		public string clockSortInActive_1 => GetStringResource();
		public string clockSortInActive_2 => GetStringResource();
		public string xd_logo_1 => GetStringResource();
		public string xd_logo_2 => GetStringResource();
		public string real_3d_1 => GetStringResource();
		public string real_3d_2 => GetStringResource();
		public string print_auro_sound_1 => GetStringResource();
		public string print_auro_sound_2 => GetStringResource();
		public string dbox_1 => GetStringResource();
		public string dbox_2 => GetStringResource();
		public string dbox_some_seats_1 => GetStringResource();
		public string dbox_some_seats_2 => GetStringResource();
		public string print_imax_2d_1 => GetStringResource();
		public string print_imax_2d_2 => GetStringResource();
		public string print_hfr_1 => GetStringResource();
		public string print_hfr_2 => GetStringResource();
		public string imax2dImage => GetStringResource();
		public string print_imax_3d_1 => GetStringResource();
		public string print_imax_3d_2 => GetStringResource();
		public string print_ultra3d_1 => GetStringResource();
		public string print_ultra3d_2 => GetStringResource();
		public string dolby_atmos_1 => GetStringResource();
		public string dolby_atmos_2 => GetStringResource();
		public string campLanrovoImage => GetStringResource();
		public string screenx_1 => GetStringResource();
		public string screenx_2 => GetStringResource();
		public string giftcard_new => GetStringResource();
		public string giftCardDisplayImage_1 => GetStringResource();
		public string giftCardDisplayImage_2 => GetStringResource();
		/// <summary>
		/// These two color properties sit among the string ones. They go through GetColorResource,
		/// so any value stored under these keys must be a Color.
		/// </summary>
		public Color loyaltyMemberQRCodeHeaderColor_1 => GetColorResource();
		public Color loyaltyMemberQRCodeHeaderColor_2 => GetColorResource();

		/// <summary>
		/// Style properties use the `as Style` conversion, so an absent key or an entry of another
		/// type gives null instead of throwing.
		/// </summary>
		public Style tl_BodyTextPlatinumStyle => GetStyleResource();
		public Style tl_HeaderPlatinumStyle => GetStyleResource();
		public Style tl_CTATextPlatinumStyle => GetStyleResource();
		public Style tl_BodyTextBoldPlatinumStyle => GetStyleResource();
		public Style tl_RewardTitlePrimaryPlatinumStyle => GetStyleResource();
		public Style sectionHeaderStyle => GetStyleResource();
		public Style tl_BodyTextBoldStyle => GetStyleResource();
		public Style tl_BodyTextStyle => GetStyleResource();
		public Style tl_HeaderLargeStyle => GetStyleResource();

		/// <summary>
		/// downArrowImage is distinct from downArrowImage_1 and downArrowImage_2. All three are
		/// separate keys.
		/// </summary>
		public string downArrowImage => GetStringResource();

		public string homeTabActiveImage => GetStringResource();
		public string homeTabImage => GetStringResource();
		public string moviesTabActiveImage => GetStringResource();
		public string moviesTabImage => GetStringResource();
		public string theatersTabActiveImage => GetStringResource();
		public string theatersTabImage => GetStringResource();
		public string rewardsTabActiveImage => GetStringResource();
		public string rewardsTabImage => GetStringResource();
		public string moreTabActiveImage => GetStringResource();
		public string moreTabImage => GetStringResource();

		/// <summary>
		/// LockIcon keeps its capital letter in the key it looks up, which is a different key from
		/// lock_1 and lock_2.
		/// </summary>
		public string advancedTicketImage => GetStringResource();
		public string informationalMessageImage => GetStringResource();
		public string purchaseConfirmationImage => GetStringResource();
		public string rewardEarnedImage => GetStringResource();
		public string rewardUnlockedImage => GetStringResource();
		public string posterPlaceholder => GetStringResource();
		public string movieTicketDefaultImage => GetStringResource();
		public string LockIcon => GetStringResource();
		public string movieStillPlaceholder => GetStringResource();
		public string rewardStillPlaceholder => GetStringResource();
		public string historyMovieClub => GetStringResource();
		public string historyMovieRewards => GetStringResource();
		public string historyConcessions => GetStringResource();
		public string theaterPlaceholderImage => GetStringResource();
		public string castPlaceholder => GetStringResource();

		/// <summary>
		/// The heart and watch-list images come in suffixed pairs, while swipeDeleteImage has a
		/// single key.
		/// </summary>
		public string ic_heart_1 => GetStringResource();
		public string ic_heart_2 => GetStringResource();
		public string ic_heart_active_1 => GetStringResource();
		public string ic_heart_active_2 => GetStringResource();
		public string watchListActiveImage_1 => GetStringResource();
		public string watchListActiveImage_2 => GetStringResource();
		public string watchListDisabledImage_1 => GetStringResource();
		public string watchListDisabledImage_2 => GetStringResource();
		public string swipeDeleteImage => GetStringResource();

		public string deleteImage => GetStringResource();
		public string concessionsImage => GetStringResource();
		public string moviesATTImage => GetStringResource();
		public string deliverImage => GetStringResource();
		public string pickupImage => GetStringResource();

		public string notificationOn => GetStringResource();
		public string notificationOff => GetStringResource();

		public string guest_pick_up => GetStringResource();
		public string delivery_to_seat => GetStringResource();
		public string coupon_scan_and_save => GetStringResource();
		public string add_to_wallet => GetStringResource();

		public string share_showtimes_1 => GetStringResource();
		public string share_showtimes_2 => GetStringResource();
		public string no_reward_image => GetStringResource();

		/// <summary>
		/// Each read of these entry and button styles does its own dictionary lookup and returns
		/// the Style instance stored in the dictionary.
		/// </summary>
		public Style entryBorderErrorStyle => GetStyleResource();
		public Style entryBorderStyle => GetStyleResource();
		public Style entryLabelStyle => GetStyleResource();
		public Style entryFrameStyle => GetStyleResource();
		public Style entryLabelErrorStyle => GetStyleResource();
		public Style entryFrameErrorStyle => GetStyleResource();
		public Style primaryButtonStyle => GetStyleResource();
		public Style secondaryButtonStyle => GetStyleResource();

		public Style selectedTabTextStyle => GetStyleResource();
		public Style unselectedTabTextStyle => GetStyleResource();
		public Style tinyTextStyle => GetStyleResource();

		public Style showDateSelectedLabelStyle => GetStyleResource();
		public Style showDateUnselectedLabelStyle => GetStyleResource();
		public Style printTypeLabelStyle => GetStyleResource();

		/// <summary>
		/// Stores the dictionary without checking it. A null argument is accepted here, but the
		/// first property read then fails inside GetResource when TryGetValue is called on null.
		/// </summary>
		public NamedResources(ResourceDictionary resourceDictionary)
		{
			Resources = resourceDictionary;
		}

		/// <summary>
		/// Shared lookup behind all three typed helpers. It returns the stored object as is, or
		/// null when the key is absent, and does not throw for a missing key.
		/// </summary>
		object GetResource(string name)
		{
			// TryGetValue reports absence through its return value, so an absent key takes the
			// else branch.
			if (Resources.TryGetValue(name, out var resource))
			{
				return resource;
			}
			else
			{
				// Logs the missing name to the console so that an unmatched property name or theme
				// key can be spotted at run time. The null return then reaches the typed helper.
				System.Console.WriteLine($"---- ResourceDictionary does name contain a resource named \"{name}\"");
				return null;
			}
		}

		/// <summary>
		/// When no argument is passed, CallerMemberName fills name with the calling property's
		/// name. A property such as closeIcon calls GetStringResource() and looks up "closeIcon".
		/// Passing a name explicitly would override that.
		/// </summary>
		string GetStringResource([CallerMemberName] string name = "")
		{
			// It's possible for this to be a non-existent key, so return null instead of throwing an exception
			return GetResource(name) as string;
		}

		/// <summary>
		/// Styles follow the same pattern: `as` turns both a missing entry and a non-Style value
		/// into null.
		/// </summary>
		Style GetStyleResource([CallerMemberName] string name = "") => GetResource(name) as Style;
		/// <summary>
		/// Colors use a direct cast instead of `as`. A missing key passes the null through, but an
		/// entry holding a non-Color value, such as a string, throws InvalidCastException at the
		/// property read.
		/// </summary>
		Color GetColorResource([CallerMemberName] string name = "") => (Color)GetResource(name);
	}
}
