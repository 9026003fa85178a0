/*
 * Wraps a single Android Java plugin object behind a lazily created singleton, so game code can
 * schedule local notifications, query installed packages and start phone login or logout. Most
 * public methods first call InitNotificator, which creates the Java object on demand, and only
 * then forward a static Java call. If the object cannot be created, they skip the call and return
 * null or false.
 */
using UnityEngine;
public class NotificationPushHelper
{
	static NotificationPushHelper _instance = null;
	public static NotificationPushHelper Instance{
		get{
			if(_instance == null){
				_instance = new NotificationPushHelper();
			}
			
			return _instance;
		}
	}

	AndroidJavaObject m_ANObj;
	public enum NotificationExecuteMode
	{
		Inexact = 0,
		Exact = 1,
		ExactAndAllowWhileIdle = 2
	}

	private NotificationPushHelper(){
		InitNotificator ();
	}

	string APPID;
	string APPKEY;
	
	/// <summary>
	/// If construction throws, the field stays null, so every later call tries again after logging.
	/// </summary>
	bool InitNotificator(){
		if (m_ANObj == null) {
			try
			{
				m_ANObj = new AndroidJavaObject("com.jyk.androidpush.unityplugin.AndroidNotificator");
			}
			catch {
				Debug.Log ("Init AndroidNotificator Fail");
				return false;
			}
		}
		if (m_ANObj == null) {
			Debug.Log ("AndroidNotificator Not Found.");
			return false;
		}
		return true;
	}
	public void Init(){
	}
	public void OnResume(){
		if (InitNotificator ())
			m_ANObj.CallStatic ("OnResume");
	}

	void CancelNotification(int id)
	{
		// This does not try to create the object, so nothing is cleared until another call has
		// created it.
		if(m_ANObj != null)
			m_ANObj.CallStatic ("ClearNotification",id);
	}

	public void ClearNotifications()
	{
		CancelNotification(1);
	}

	public void ShowNotification(int id,string title,string content,int delaySecond,bool isDailyLoop = false){
		// The app's product name goes to the Java side ahead of the title.
		if (InitNotificator ())
			m_ANObj.CallStatic ("ShowNotification", id, Application.productName, title, content, delaySecond, isDailyLoop);
	}

	public void AltamobLoadAds(){

	}

	public string[] GetPackageNameList(){
		if (InitNotificator ())
			return m_ANObj.CallStatic<string[]> ("GetPackageNameList");
		else
			return null;
	}
	public bool PackageInstalled(string packageName){
		if (InitNotificator ())
			return m_ANObj.CallStatic<bool> ("PackageInstalled", packageName);
		else
			return false;
	}

	public void AccountKitLogin(){
		if (InitNotificator ())
			m_ANObj.CallStatic ("PhoneLogin");
	}
	public void AccountKitLogout(){
		if (InitNotificator ())
			m_ANObj.CallStatic ("PhoneLogOut");
	} 
}
