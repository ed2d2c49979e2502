/*
 * One attribute bar on the start screen, for run speed or turn speed. The saved value is a
 * fraction, which ShowShuXing puts on the slider and shows as a count scaled by 520 or 360.
 * AddShuXing adds in displayed units, converts back, saves and redraws, and a rewarded ad adds a
 * random amount. The slider change handler picks the fill colour and label placement from the
 * slider value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShuXingPrefab : MonoBehaviour
{
    public Text shuXingNameText;
    public Slider shuXingSlider;
    public Image sliderFillImage;
    Color currentFillColor;

    private float shuXingCount;
    public enShuXingType thisShuXingType;

    public Text shuXingCountText;
    public void ShowShuXing()
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        switch (thisShuXingType)
        {
            case enShuXingType.RuningSpeed:
                if (CommonDefine.isChinese)
                {
                    shuXingNameText.text = "移动速度";
                }
                else
                {
                    shuXingNameText.text = "MoveSpeed";
                }
                
                shuXingCount = CommonDefine.playerRunningSpeed;
                // For example, a saved speed of 0.5 shows "260/520" and sets the slider to 0.5.
                shuXingCountText.text = (shuXingCount * 520).ToString() + "/520";
                shuXingSlider.value = shuXingCount ;

                break;
            case enShuXingType.TurningSpeed:
                if (CommonDefine.isChinese)
                {
                    shuXingNameText.text = "转身速度";
                }
                else
                {
                    shuXingNameText.text = "TurnSpeed";
                }

                shuXingCount = CommonDefine.playerTurningSpeed;
                shuXingCountText.text = (shuXingCount * 360).ToString() + "/360";
                shuXingSlider.value = shuXingCount;

                break;
            default:
                break;
        }
    }

    public void AddShuXing(float addCount)
    {
        float showCount = 0;
        string text = null;
        switch (thisShuXingType)
        {
            case enShuXingType.RuningSpeed:
                // The amount is added in displayed units and divided back: a run speed of 0.5 plus
                // 2 gives 262, stored as 262/520, about 0.504.
                showCount = shuXingCount * 520 + addCount;
                shuXingCount = showCount / 520;
                CommonDefine.playerRunningSpeed = shuXingCount;
                CommonDefine.SavePlayerRunningSpeed();
                if (CommonDefine.isChinese)
                {
                    text = "移动速度增加";
                }
                else
                {
                    text = "RunningSpeed Add";
                }
                break;
            case enShuXingType.TurningSpeed:
                showCount = shuXingCount * 360 + addCount;
                shuXingCount = showCount / 360;
                CommonDefine.playerTurningSpeed = shuXingCount;
                CommonDefine.SavePlayerTurningSpeed();
                if (CommonDefine.isChinese)
                {
                    text = "转身速度增加";
                }
                else
                {
                    text = "TurningSpeed Add";
                }
                break;
            default:
                break;
        }
        ShowShuXing();

        // A negative amount is shown as an error. With an unlisted attribute type, the text stays
        // null and only the number is shown.
        GameManager.gameManagerInstace.ShowMessage(text + addCount.ToString(), addCount < 0f, GameManager.gameManagerInstace.startPanel.transform.position);
    }

    public void OnShuXingSliderValueChange()
    {
        // This is the default label position and colour; below 0.2 the label moves to x =
        // shuXingCount and turns black instead.
        shuXingCountText.transform.localPosition = new Vector3(shuXingCount - 100, 0, 0);
        shuXingCountText.color = Color.white;
        // Each slider value falls into exactly one band: below 0.2, from 0.2 up to 0.8, or 0.8 and
        // above. The chosen colour is applied to the fill image after the chain.
        if (shuXingSlider.value < 0.2f)
        {
            ColorUtility.TryParseHtmlString("#AA2318", out currentFillColor);  //红色
            shuXingCountText.transform.localPosition = new Vector3(shuXingCount, 0, 0);
            shuXingCountText.color = Color.black;
        }
        else if (shuXingSlider.value >= 0.2f && shuXingSlider.value < 0.8f)
        {
            ColorUtility.TryParseHtmlString("#FB7000", out currentFillColor);  //黄色
        }
        else if (shuXingSlider.value >= 0.8f)
        {
            ColorUtility.TryParseHtmlString("#279B39", out currentFillColor);  //绿色
        }
        sliderFillImage.color = currentFillColor;
    }

    public void OnRewardShuXingButtonClick()
    {
        AdController.adControllerInsta.ShowRewardBasedVideoAd(DoRewardShuXing, GameManager.gameManagerInstace.DoNotFinishAd, GameManager.gameManagerInstace.DoNoAds);
    }

    void DoRewardShuXing()
    {
        // The amount, in displayed units, comes from CommonDefine.RandomInt(1, 3) and is saved
        // through AddShuXing.
        AddShuXing(CommonDefine.RandomInt(1,3));
    }
}
