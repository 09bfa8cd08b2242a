/*
 * Wraps the Android Flurry analytics Java class through JNI as a lazily created singleton,
 * forwarding each method as a static Java call. The session calls pass the current Unity activity,
 * fetched from UnityPlayer. The parameterised logEvent first copies the dictionary into a
 * java.util.HashMap. Dispose releases the Java class reference.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// See documentation: 
/// https://developer.android.com/reference/java/util/Map.html
/// </summary>
public class FlurryAgent : IDisposable
{
	private static FlurryAgent _instance;
	
	/// <summary>
	/// Built on first access; later calls return the same object.
	/// </summary>
	public static FlurryAgent Instance
	{
	    get
        {
            if( _instance == null ) {
                _instance = new FlurryAgent();
            }
		
		    return _instance;
	    }
	}
	
	/// <summary>
	/// A single Java class reference is held for the object's whole life and is freed only by
	/// Dispose.
	/// </summary>
	private AndroidJavaClass cls_FlurryAgent = new AndroidJavaClass("com.flurry.android.FlurryAgent");
	
	public void onStartSession(string apiKey)
	{
	        // The UnityPlayer class and activity references are disposed after each call, so the
	        // current activity is looked up anew every time.
	        using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
	                {
		cls_FlurryAgent.CallStatic("onStartSession", obj_Activity, apiKey); 
	}
    }
	
	public void onEndSession() 
	{
	    using(AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
	        {
		cls_FlurryAgent.CallStatic("onEndSession", obj_Activity); 
		}
	}
	
	public void logEvent(string eventId) 
	{ 
	    cls_FlurryAgent.CallStatic("logEvent", eventId); 
	}
	
	public void setContinueSessionMillis(long milliseconds) 
	{
	   cls_FlurryAgent.CallStatic("setContinueSessionMillis", milliseconds); 
	}
	
	public void onError(string errorId, string message, string errorClass) 
	{
	   cls_FlurryAgent.CallStatic("onError", errorId, message, errorClass); 
	}
	
	public void onPageView() 
	{
	   cls_FlurryAgent.CallStatic("onPageView"); 
	}
	
	public void setLogEnabled(bool enabled) 
	{
	   cls_FlurryAgent.CallStatic("setLogEnabled", enabled); 
	}
	
	public void setUserID(string userId) 
	{
	   cls_FlurryAgent.CallStatic("setUserID", userId); 
	}
	
	public void setAge(int age) 
	{
	   cls_FlurryAgent.CallStatic("setAge", age); 
	}
	
	public void setReportLocation(bool reportLocation) 
	{
	   cls_FlurryAgent.CallStatic("setReportLocation", reportLocation); 
	}
	
	public void logEvent(string eventId, Dictionary<string, string> parameters) 
	{
      using(var obj_HashMap = new AndroidJavaObject("java.util.HashMap")) 
      {
         // The put method ID is looked up once and reused for every entry.
         IntPtr method_Put = AndroidJNIHelper.GetMethodID(obj_HashMap.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
			
         // One args array is reused, and both of its slots are overwritten on each pass before the
         // call.
         object[] args = new object[2];
         foreach (KeyValuePair<string, string> kvp in parameters) 
         {
            // Each key and value becomes a Java string that is released after put, while the map
            // keeps its own reference to it.
            using(AndroidJavaObject k = new AndroidJavaObject("java.lang.String", kvp.Key))
            using(AndroidJavaObject v = new AndroidJavaObject("java.lang.String", kvp.Value)) 
            {
                args[0] = k;
                args[1] = v;
                AndroidJNI.CallObjectMethod( obj_HashMap.GetRawObject(), method_Put, AndroidJNIHelper.CreateJNIArgArray(args) );
            }
         }

         // The filled map is passed as the parameters argument and is released when the using
         // block ends.
         cls_FlurryAgent.CallStatic("logEvent", eventId, obj_HashMap);
      }
	}
	
	public void Dispose() 
	{ 
	    cls_FlurryAgent.Dispose();
	}
}
