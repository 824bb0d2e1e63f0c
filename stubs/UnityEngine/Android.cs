// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaRunnable) with the
// two Java classes the scripts reach: com.unity3d.player.UnityPlayer, whose currentActivity runs
// runOnUiThread's runnable, and the app's native dialog helper com.dranebex.utilities.AlertHelper,
// whose dialogs wait on the device for the user's answer (Player.Answer).
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args)
        {
            if (methodName != "runOnUiThread") throw new MissingMethodException("Activity", methodName);
            ((AndroidJavaRunnable)args[0])();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) => this.className = className;

        public T GetStatic<T>(string fieldName) => className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity"
            ? (T)(object)new AndroidJavaObject()
            : throw new MissingFieldException(className, fieldName);

        public void CallStatic(string methodName, params object[] args)
        {
            if (className != "com.dranebex.utilities.AlertHelper") throw new MissingMethodException(className, methodName);
            // The four labels come last, but for the callback's object and method names.
            var i = methodName == "openAlertWithCallback" ? 1 : args.Length - 4;
            var dialog = new Dialog { title = (string)args[i], message = (string)args[i + 1], positive = (string)args[i + 2], negative = (string)args[i + 3] };
            switch (methodName)
            {
                case "openAlertWithCallback":
                    // (activity, title, message, positive, negative, objectName, method)
                    dialog.answer = yes => GameObject.Find((string)args[5])?.SendMessage((string)args[6], yes ? "POSITIVE" : "NEGATIVE");
                    break;
                case "openURLAlert":
                    // (activity, url, title, message, positive, negative)
                    dialog.answer = yes => { if (yes) Application.OpenURL((string)args[1]); };
                    break;
                case "closeAppAlert":
                    // (activity, title, message, positive, negative)
                    dialog.answer = yes => { if (yes) Application.Quit(); };
                    break;
                default:
                    throw new MissingMethodException(className, methodName);
            }
            Player.dialog = dialog;
            Player.Device($"dialog \"{dialog.title}\": {dialog.message} [{dialog.positive}] [{dialog.negative}]");
        }
    }
}
