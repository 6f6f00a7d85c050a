/*
 * Wraps MAUI permission, geolocation and settings APIs for location features. The request methods
 * prompt for when-in-use access, and the second-level method also prompts for always access; the
 * check methods only read the current status. GetDeviceLocation performs a low-accuracy lookup and
 * turns each kind of failure into a user alert before returning null. LocationUpdatedEventArgs
 * holds a ZIP code, coordinates and a MovieDetailMode.
 */
using Lanrovo.Mobile.Enums;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;

namespace Lanrovo.Mobile.Utilities;

public class LocationServices
{
	private readonly Version _androidVersion12 = new Version("12.0");

	public LocationServices()
	{
	}

	/// <summary>
	/// Because &amp;&amp; short-circuits, the always-access prompt appears only after when-in-use
	/// access is granted. A denial there returns false without a second prompt.
	/// </summary>
	public async Task<bool> RequestSecondLevelGeoLocationPermissions()
		   => await Permissions.RequestAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted
				&& await Permissions.RequestAsync<Permissions.LocationAlways>() == PermissionStatus.Granted;

	public async Task<bool> RequestFirstLevelGeoLocationPermissions()
		   => await Permissions.RequestAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted;

	public async Task<bool> IsAllowLocationAllTimeEnabled()
		=> await Permissions.CheckStatusAsync<Permissions.LocationAlways>() == PermissionStatus.Granted;

	/// <summary>
	/// Returns null on every caught failure. Any alert is awaited first, so the caller resumes only
	/// after the user dismisses it.
	/// </summary>
	public async Task<Location> GetDeviceLocation()
	{
		Location location = null;

		try
		{
			// Waits at most two seconds for a fix; a timeout with no result returns null without
			// an alert.
			TimeSpan timeout = TimeSpan.FromSeconds(2);
			location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Low, timeout));
			return location;

		}
		catch (FeatureNotSupportedException fnsEx)
		{
			await HandleNotSupportedOnDevice();
			return location;
		}
		catch (FeatureNotEnabledException fneEx)
		{
			await HandlePermissionsNotEnabledOnDevice();
			return location;
		}
		catch (PermissionException pEx)
		{
			// Shows the settings alert only when the user is judged to have permanently denied
			// access; otherwise null comes back silently.
			if (DidUserPermanentlyDenyLocationPermissions())
			{
				await HandlePermissionsNotEnabledOnDevice();
			}
			return location;
		}
		catch (Exception ex)
		{
			MobileApp.Instance.LogException(ex);
			await HandleNotSupportedOnDevice();
			return location;
		}
	}

	/// <summary>
	/// Treats a false result from ShouldShowRationale for when-in-use access as a permanent denial.
	/// </summary>
	private bool DidUserPermanentlyDenyLocationPermissions() => !Microsoft.Maui.ApplicationModel.Permissions.ShouldShowRationale<Microsoft.Maui.ApplicationModel.Permissions.LocationWhenInUse>();

	private async Task HandleNotSupportedOnDevice()
	{
		await Application.Current.MainPage.DisplayAlert(string.Empty, "We were unable to determine your location. Please search by ZIP code.", "Ok");
	}

	private async Task HandlePermissionsNotEnabledOnDevice()
	{
		bool shouldUpdate = await Application.Current.MainPage.DisplayAlert(string.Empty, "Access to your location is currently disabled. Please update your settings, and turn on Location Services.", "Update Settings", "Cancel");
		if (shouldUpdate)
		{
			// Opens the app's system settings page only when the user picks "Update Settings".
			AppInfo.ShowSettingsUI();
		}
	}

	/// <summary>
	/// Probes availability through GetLastKnownLocationAsync and discards the location.
	/// Unsupported, disabled and permission failures give false, while any other exception is
	/// logged and still gives true.
	/// </summary>
	public static async Task<bool> HasLocationServices()
	{
		bool hasLocationServices = false;
		try
		{
			var loc = await Geolocation.GetLastKnownLocationAsync();
			hasLocationServices = true;
		}
		catch (FeatureNotSupportedException fnsEx)
		{
			hasLocationServices = false;
		}
		catch (FeatureNotEnabledException fneEx)
		{
			hasLocationServices = false;
		}
		catch (PermissionException pEx)
		{
			hasLocationServices = false;
		}
		catch (Exception ex)
		{
			MobileApp.Instance.LogException(ex);
			hasLocationServices = true;
		}
		return hasLocationServices;
	}

	/// <summary>
	/// Reads the permission status without prompting, as the foreground check below does.
	/// </summary>
	public static async Task<bool> HasBackgroundLocationPermission() => await Permissions.CheckStatusAsync<Permissions.LocationAlways>() == PermissionStatus.Granted;
	public static async Task<bool> HasForegroundLocationPermission() => await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted;

	private bool IsAndroid12OrAbove() => DeviceInfo.Platform == DevicePlatform.Android && DeviceInfo.Version >= _androidVersion12;
}

public class LocationUpdatedEventArgs : EventArgs
{
	public string ZipCode { get; set; }
	public float Latitude { get; set; }
	public float Longitude { get; set; }
	public MovieDetailMode DetailsMode { get; set; }
}
