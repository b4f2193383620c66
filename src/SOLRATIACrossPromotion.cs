/*
 * Builds a column inside Panel from a settings string: a top spacer, one image button per entry
 * that opens that app or its store page, and a bottom spacer. With an empty setting it disables
 * its own object instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SOLRATIACrossPromotion : MonoBehaviour
{
    public GameObject Panel;

    private string CROSSPROMOTION_FILE_FORMAT = "SOLRATIACrossPromotion/{0}";

    private string CrossPromotionApps;
    private string[] CrossPromotionAppsArray;

    // Use this for initialization
    void Start()
    {
        CrossPromotionApps = SOLRATIASettingReader.Instance.GetSOLRATIASetting(SOLRATIASettingReader.SOLRATIASettings_Ads.GooglePlayCrossPromotion);
        Debug.Log(CrossPromotionApps);
        
        if (!string.IsNullOrEmpty(CrossPromotionApps))
        {
            // The setting is '|'-separated entries, each in the form image:appId; the image names
            // a sprite under SOLRATIACrossPromotion.
            this.CrossPromotionAppsArray = CrossPromotionApps.Split(new char[] { '|' });
        }

        if (this.CrossPromotionAppsArray != null && this.CrossPromotionAppsArray.Length > 0)
        {
            // Top spacer with a minimum height of 150 in Panel's layout.
            GameObject panel1 = new GameObject("panel1");
            panel1.transform.parent = this.Panel.transform;
            panel1.AddComponent<RectTransform>();
            panel1.transform.localScale = new Vector3(1, 1, 1);
            panel1.AddComponent<LayoutElement>();
            panel1.GetComponent<LayoutElement>().minHeight = 150;

            foreach (string imageAndAppId in this.CrossPromotionAppsArray)
            {
                string[] imageAndAppIdArray = imageAndAppId.Split(new char[] { ':' });
                GameObject obj = new GameObject(imageAndAppIdArray[0]);
                obj.transform.parent = this.Panel.transform;
                obj.AddComponent<RectTransform>();
                obj.AddComponent<Image>();
                obj.GetComponent<Image>().preserveAspect = true;
                obj.AddComponent<Button>();
                // The sprite path is the format with the image name filled in; Resources.Load
                // returns null when no such sprite exists.
                obj.GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format(CROSSPROMOTION_FILE_FORMAT, imageAndAppIdArray[0]));
                obj.transform.localScale = new Vector3(1, 1, 1);
                // imageAndAppIdArray is declared inside the loop, so each listener keeps its own
                // entry's id.
                obj.GetComponent<Button>().onClick.AddListener(delegate { ButtonClick(imageAndAppIdArray[1]); });
            }

            GameObject panel2 = new GameObject("panel2");
            panel2.transform.parent = this.Panel.transform;
            panel2.AddComponent<RectTransform>();
            panel2.transform.localScale = new Vector3(1, 1, 1);
            panel2.AddComponent<LayoutElement>();
            // Bottom spacer with a minimum height of 200.
            panel2.GetComponent<LayoutElement>().minHeight = 200;
        } else
		{
			// With no entries to show, the whole object is disabled.
			gameObject.SetActive (false);
		}
    }

    void ButtonClick(string AppId)
    {
        Debug.Log("OnMouseDown:" + AppId);
        SOLRATIANativeAPIController.Instance.OpenAppOrStore(AppId);
    }
}
