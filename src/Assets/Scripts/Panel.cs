/*
 * Shows story dialog in a panel. Panel_Enable opens it once for level 1 and once for level 2. Each
 * Next_dial call moves dial on by one, switches the speaker portrait at certain numbers and types
 * Dialog[dial] letter by letter. Probel either asks the running typing to finish while test is
 * true, or moves on to the next line. Story and StoryLv2 record that each part has been shown, and
 * dial is static, so all Panel instances share it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Panel : MonoBehaviour
{
    //массив строк в тексте
    public string[] Dialog;
    /// <summary>
    /// True while a line is being typed; test2 is the request to finish that line.
    /// </summary>
    public bool test;
    public bool test2;
    public static int dial = 0;

    public GameObject Text_Panel;
    string textout;

    public bool propusk_text;
    public GameObject Timur, Timur_GO, Kira;
    public GameObject Black_GO;
    public GameObject Panel_GO;

    public GameObject Education;
    public bool Story, StoryLv2;
    public Map Map;

    public GameObject Sound_text;

    private void OnEnable()
    {
    }



    public void Panel_Enable()//1 раз кире и 1 раз в начале 2 уровня + не зависит от таймера
    {
        if (Map.Levels == 1)
        {
            if (Story == false)
            {
                Education.SetActive(false);
                Panel_GO.SetActive(true);
                dial = 0;
                Next_dial();
            }
        }
        else if (Map.Levels == 2)
        {
            if (StoryLv2 == false)
            {
                dial = 10;
                Panel_GO.SetActive(true);
                Education.SetActive(false);
                Next_dial();
            }
        }


    }
    /// <summary>
    /// While a line is typing this only raises test2; otherwise it advances.
    /// </summary>
    public void Probel()
    {
        if (test == true)
        {
            test2 = true;
        }
        else
            Next_dial();
    }
    public void Next_dial()//поменяние диалога
    {
        test2 = false;
        dial += 1;
        // Only the listed numbers change the portrait; at 7, 8 and 11–16 the previous speaker
        // stays shown.
        if (dial == 1)
        {
            Timur_enabled();
        }
        else if (dial == 2)
        {
            Kira_enabled();
        }

        else if (dial == 3)
        {
            Timur_enabled();
        }
        else if (dial == 4)
        {
            Kira_enabled();
        }
        else if (dial == 5)
        {
            Timur_enabled();
        }
        else if (dial == 6)//черный экран
        {
            // Starts the black fade, and Black_IE hides Timur_GO 1 s later.
            Black_GO.GetComponent<Animator>().SetTrigger("Black");
            StartCoroutine(Black_IE());
        }
        else if (dial == 9)
        {
            
            Kira_enabled();
        }
        else if (dial == 10)//после истории появляется браслет
        {

            Story = true;
            Panel_GO.SetActive(false);
            Education.SetActive(true);
        }

        //2й уровень
        else if (dial == 17)
        {
            StoryLv2 = true;
            Panel_GO.SetActive(false);
        }


        

        // Runs after every step, including the ones that close the panel.
        StartCoroutine(TextCoroutine());
    }

    public void Kira_enabled()
    {
        Kira.SetActive(true);
        Timur.SetActive(false);
    }

    public void Timur_enabled()
    {
        Kira.SetActive(false);
        Timur.SetActive(true);
    }

    IEnumerator TextCoroutine()//проигрывание текста
    {
        // With propusk_text set the whole line appears at once, without the typing sound.
        if (propusk_text == true)
        {

            Text_Panel.GetComponent<Text>().text = "";
            textout = Dialog[dial];
            Text_Panel.GetComponent<Text>().text = textout;
        }
        else
        {
            Text_Panel.GetComponent<Text>().text = "";
            textout = Dialog[dial];
            test = true;
            Sound_text.GetComponent<AudioSource>().Play();
            foreach (char letter in textout)
            {
                Text_Panel.GetComponent<Text>().text += letter;

                if (test2 == false)
                {

                    // One letter about every 0.02 s: a 40-letter line takes about 0.8 s.
                    yield return new WaitForSeconds(0.02f);
                }
                else
                {

                    Text_Panel.GetComponent<Text>().text = "";
                    Text_Panel.GetComponent<Text>().text = textout;

                    StopCoroutine(TextCoroutine());
                }

            }
            // Cleared so the next Probel advances instead of asking to finish.
            test = false;

        }
        StopCoroutine(TextCoroutine());
    }

    IEnumerator Black_IE()
    {
        yield return new WaitForSeconds(1);
        Timur_GO.SetActive(false);
        StopCoroutine(Black_IE());
    }

}
