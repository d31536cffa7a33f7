/*
 * Builds the end-of-match tip string from the player's rank and skill count. The first matching
 * branch chooses a localized text ID and a random percentage, so branch order decides ties. The
 * percentage is wrapped in a color tag and inserted into the text's format placeholder.
 */
using UnityEngine;

public class GetTip 
{
    /// <summary>
    /// 获得一个tip的文字
    /// </summary>
    /// <returns></returns>
    public static string GetOGameOverTip(int rank, int skillCount)
    {
        string finalTxt = string.Empty;
        string str = string.Empty;
        string str3;
        //如果技能数大于20
        if (skillCount > 20)
        {
            str = MainMenuUICtrl.getContentTxt("128");
            // Random.Range(0, 10) is an integer from 0 to 9, giving a whole number from 90 to 99.
            str3 = (90 + Random.Range(0, 10)) + "%";
        }
        //如果是第一名
        else if (rank == 1)
        {
            str = MainMenuUICtrl.getContentTxt("129"); 
            // Random.Range(0, 100) * 0.1 spans 0.0 to 9.9, so this yields 90.0 to 99.9, rounded to
            // one decimal.
            str3 = System.Math.Round(90 + Random.Range(0, 100) * 0.1f, 1) + "%";
        }
        //如果技能数是15到20
        else if (skillCount >= 15 && skillCount <= 20)
        {
            str = MainMenuUICtrl.getContentTxt("130");
            str3 = System.Math.Round(70 + Random.Range(0, 100) * 0.1f, 1) + "%";
        }
        //如果是第二或第三名
        else if (rank >= 2 && rank <= 3)
        {
            str = MainMenuUICtrl.getContentTxt("129");
            str3 = System.Math.Round(80 + Random.Range(0, 100) * 0.1f, 1) + "%";
        }  
        //如果技能数是10到15
        else if (skillCount >= 10 && skillCount <= 15)
        {
            str = MainMenuUICtrl.getContentTxt("132");
            str3 = System.Math.Round(50 + Random.Range(0, 100) * 0.1f, 1) + "%";
        }
        //如果技能数是5到10
        else if (skillCount >= 5 && skillCount <= 10)
        {
            str = MainMenuUICtrl.getContentTxt("133");
            str3 = System.Math.Round(30 + Random.Range(0, 100) * 0.1f, 1) + "%";
        }
        //如果是第四或第五名
        else if (rank >= 4 && rank <= 5)
        {
            str = MainMenuUICtrl.getContentTxt("129");
            str3 = System.Math.Round(70 + Random.Range(0, 100) * 0.1f, 1) + "%";
        }
        //如果是之外的名次
        else if (rank >= 6 && rank <= 10)
        {
            str = MainMenuUICtrl.getContentTxt("129");
            str3 = System.Math.Round(40 + Random.Range(0, 100) * 0.1f, 1) + "%";
        }
        else if (rank >= 11 && rank <= 15)
        {
            str = MainMenuUICtrl.getContentTxt("129");
            str3 = System.Math.Round(40 + Random.Range(0, 100) * 0.1f, 1) + "%";
        }
        //如果技能数是1到5
        else if (skillCount >= 1 && skillCount <= 5)
        {
            str = MainMenuUICtrl.getContentTxt("134");
            str3 = System.Math.Round(10 + Random.Range(0, 100) * 0.1f, 1) + "%";
        }
        //如果以上都不是
        else
        {
            //随机数
            int randomValue = Random.Range(0, 100);
            //如果是0到30
            if (randomValue < 30)
            {
                str = MainMenuUICtrl.getContentTxt("135");
                str3 = System.Math.Round(10 + Random.Range(0, 100) * 0.1f, 1) + "%";
            }
            //如果是30到60
            else if (randomValue < 60)
            {
                str = MainMenuUICtrl.getContentTxt("136");
                str3 = System.Math.Round(10 + Random.Range(0, 100) * 0.1f, 1) + "%";
            }
            //如果是60到100
            else
            {
                str = MainMenuUICtrl.getContentTxt("137");
                str3 = System.Math.Round(10 + Random.Range(0, 100) * 0.1f, 1) + "%";
            }
        }

        // The text's {0} placeholder receives the colored percentage.
        finalTxt = string.Format(str, "<color=#F4831CFF>"+ str3 + "</color>");
        
        return finalTxt;
    }
}
