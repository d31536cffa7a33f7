using UnityEngine;

public class GuidanceSettingDate  {

    public static Vector3 cameraPos
    {
        get
        {
            // Float division: any width greater than height passes the > 1 test; e.g. 1920x1080
            // gives about 1.78 and takes the first case.
            if ((float)Screen.width / Screen.height > 1f)
            {
                return new Vector3(0f, 14f, -19f);
            }
            else if (Screen.width == Screen.height)
            {
                return new Vector3(0f, 18f, -20f);
            }
            return new Vector3(0f, 20, -20f);
        }
    }
    public static Vector3 expPos = new Vector3(1.71f, 0f, -11.73f);
	public static Vector3 tankPos = new Vector3(-9.28f , 0, -12f);
	public static Vector3 tankAIPos = new Vector3(9.56f, 0, -12);

}
