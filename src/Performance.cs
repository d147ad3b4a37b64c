using UnityEngine;
using System.Collections.Generic;

public class Performance : MonoBehaviour
{
	// ----------------------------------------------
	// Performance
	// Adjusts performance params (resolution scale) by device
	//
	// Public API
	//
	// Init
	//      Call during startup to setup the performance params for this device
	//
	// ----------------------------------------------

    const int PerfMonitorResolutionSnap = 4;

	private static Dictionary<string, int> bi;

    //static member initialization
    static int sOriginalWidth = -1;
    static int sOriginalHeight = -1;

    public static void Init()
    {
		Performance.InitDeviceParams();

		Performance.SetPerformanceParams( SystemInfo.deviceModel );
    }
	
	/// <summary>
	/// This records the native resolution once, so that later scaling starts from it and not from
	/// an already reduced size.
	/// </summary>
	static void InitDeviceParams()
	{
        sOriginalWidth = Screen.currentResolution.width;
        sOriginalHeight = Screen.currentResolution.height;
	}
	
	static void SetPerformanceParams( string deviceModel )
	{
		Debug.Log( "Performance: Device is [" + deviceModel + "]" );
		
        // The device model is compared in lower case; unlisted models keep the full resolution.
        switch ( deviceModel.ToLower() )
        {
            // AMAZON
            case "amazon kfjwa":
            case "amazon kfjwi":
            case "amazon kftt":
            case "amazon kfot":
            case "amazon kindle fire":
                Performance.SetResolutionScale( 0.75f );
                break;

            // SAMSUNG
            case "samsung gt-p7510":    // Galaxy Tab 10.1
            case "samsung gt-p7501":    // Galaxy Tab 10.1
                Performance.SetResolutionScale( 0.7f );
                break;
        }		
	}

    static void SetResolutionScale( float scale )
	{
        int newWidth = (int)(sOriginalWidth * scale);
        int newHeight =  (int)(sOriginalHeight * scale);

        /* Bug 8412: snap to PerfMonitorResolutionSnap for the resolution */
        newWidth -= newWidth % PerfMonitorResolutionSnap;
        newHeight -= newHeight % PerfMonitorResolutionSnap;
        /* ensure at least at the minumum resolution */
        newWidth = Mathf.Max( newWidth, PerfMonitorResolutionSnap );
        newHeight = Mathf.Max( newHeight, PerfMonitorResolutionSnap );

        Screen.SetResolution( newWidth, newHeight, Screen.fullScreen );
	}
}
