/*
 * Runs the game flow: which level root is active, timed door and valve requests, the level 3 and 4
 * monsters, and death. Levels holds the current level, with 0 for the start screen, and Kira and
 * Panel read it. Door and valve requests play a sound at once but act only after Timer seconds,
 * set by the digit keys 0–5; a valve then either calls Death or hides that level's monster.
 * Monster coroutine handles are kept so a new run stops the old one. The static Intro_start flag
 * starts level 1, and the static Music and Sound values set audio volumes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Scripting;

public class Map : MonoBehaviour
{
    /// <summary>
    /// Declared as a float, but this code sets it only to whole numbers 0–4, so the == tests on it
    /// are exact.
    /// </summary>
    public float Levels = 1;//текущий уровень
    public bool DoorLevel1;//открыта ли дверь
    public bool ValveLevel2;//открыт ли шлюз
    /// <summary>
    /// Delay in seconds before a door or valve request acts, and the number of tick sounds played.
    /// The digit keys set it, and Kira shows it on the bracelet.
    /// </summary>
    public float Timer;//таймер действия

    public Panel Panel;//панель диалогов
    /// <summary>
    /// Static, so Music_val reads it without a Map reference; Sound_val reads Sound the same way.
    /// </summary>
    public static float Music = 0.3f;//громкость музыки
    public static float Sound = 1f;

    public GameObject Button_sound;
    public GameObject Door_GO;
    public GameObject Monster_Level1;//монстр1й

    public GameObject Level0;
    public GameObject Level1;
    public GameObject Level2;
    public GameObject KiraLv2;//кира 2го
    /// <summary>
    /// Static flag raised by Intro_stop when an animator state exits. Update clears it and starts
    /// level 1, so each raise starts the level once.
    /// </summary>
    public static bool Intro_start;

    public GameObject Level3;
    public GameObject MonsterLv3;
    public GameObject KiraLv3;
    public GameObject DoorLv3;
    public GameObject ValveLv3;
    public GameObject BlackLv3;
    /// <summary>
    /// Starts true, so on level 3 Kira's right limit is 1271 until the door is first toggled.
    /// </summary>
    public bool DoorLevel3 = true;
    public bool ValveLevel3;
    public bool SaveLv3;
    /// <summary>
    /// Holds whichever monster phase is running. StartLevel3 stores the approach, and the approach
    /// stores the retreat when it hands over, so stopping this handle stops the current phase.
    /// </summary>
    Coroutine MonsterLv3_IE;//идущая корутина монстра

    public GameObject Level4;
    public GameObject MonsterLv4;
    public GameObject KiraLv4;
    public GameObject DoorLv4;
    public GameObject ValveLv4;
    public bool DoorLevel4;
    public GameObject BlackLv4;
    public bool ValveLevel4;
    public bool SaveLv4;
    /// <summary>
    /// Handle for the level 4 monster, reassigned at every switch between approach and retreat.
    /// </summary>
    Coroutine MonsterLv4_IE;

    public GameObject ValveGOLV3;
    public GameObject Audio_door;
    public GameObject Audio_shluz;
    public GameObject Audio_Timer;

    #region door и shluz
    public void Level1_Door()//на входе есть таймер, так что вызов функций тоже на входе
    {
        Audio_door.GetComponent<AudioSource>().Play();
        // The door sound plays immediately; the door itself changes after Timer seconds.
        StartCoroutine(Level1_Door_IE());
    }
    IEnumerator Level1_Door_IE()
    {
        yield return new WaitForSeconds(Timer);
        // Flips the animator bool from its own current value and flips DoorLevel1 with it. Two
        // requests ending inside one delay window therefore cancel out.
        Door_GO.GetComponent<Animator>().SetBool("Door", !(Door_GO.GetComponent<Animator>().GetBool("Door")));
        DoorLevel1 = !DoorLevel1;
        StopCoroutine(Level1_Door_IE());
    }
    //вторым уровнем есть комната с шлюзом
    public void Level2_Valve()//вызов на входе кнопки в браслетике
    {

        // Raised before the delay so the valve reads as open during the countdown. It is cleared
        // after the check below.
        ValveLevel2 = true;//шлюз открыт

        // The ticks and the valve run side by side. With Timer = 3 the ticks fall at 1, 2 and 3 s,
        // and the valve acts at 3 s.
        StartCoroutine(Audio_Timer_IE());
        StartCoroutine(Level2_Valve_IE());

    }
    IEnumerator Level2_Valve_IE()
    {
        yield return new WaitForSeconds(Timer);
        Audio_shluz.GetComponent<AudioSource>().Play();

        //проверка на то, не провалилась ли Кира в шлюз
        if (ValveLevel2 && DoorLevel1)//Смерть
        {
            Death();
        }
        else//монстр исчезает, если тикает сразу
        {
            Monster_Level1.SetActive(false);
        }
        ValveLevel2 = false;//отключение валва происходит всегда после проверки

        StopCoroutine(Level2_Valve_IE());
    }
    IEnumerator Audio_Timer_IE()
    {
        // Counts down in whole seconds. Timer = 2.5 gives ticks at 1, 2 and 3 s, and Timer = 0
        // gives none.
        float i = Timer;
        while(i > 0)
        {
            yield return new WaitForSeconds(1);
            Audio_Timer.GetComponent<AudioSource>().Play();
            i -= 1;
        }

        StopCoroutine(Audio_Timer_IE());
    }


    /// <summary>
    /// Picks the level root whose animator gets the Death trigger; with Levels = 0 nothing happens.
    /// </summary>
    public void Death()
    {
        //выбор анимации смерти для каждого уровня
        if (Levels == 1)
            Level1.GetComponent<Animator>().SetTrigger("Death");
        else if (Levels == 2)
            Level2.GetComponent<Animator>().SetTrigger("Death");
        else if (Levels == 3)
            Level3.GetComponent<Animator>().SetTrigger("Death");
        else if (Levels == 4)
            Level4.GetComponent<Animator>().SetTrigger("Death");


    }//смерть кира
    #endregion

    #region монстры

    IEnumerator Level3_Monster_IE()
    {
        SaveLv3 = false;
        // Every run starts from the same point facing left, whatever the previous run left behind.
        MonsterLv3.transform.localPosition = new Vector2(1701, -178);
        MonsterLv3.transform.localScale = new Vector3(-0.5f, 0.5f, 0.5f);



        // i tracks x. Each pass draws at i − 2 and then subtracts 1 more, so the monster advances
        // 3 units per pass: 1701 is drawn as 1699, then 1696. A WaitForSeconds resumes on a frame,
        // so each pass takes at least one frame.
        float i = MonsterLv3.transform.localPosition.x;//для удобства перемещения
        // Kira's x is read again on every pass, so the walk ends when the monster reaches her
        // current position.
        while (i >= KiraLv3.transform.localPosition.x)
        {
            yield return new WaitForSeconds(0.01f);  
            i =  i - 2;
            MonsterLv3.transform.localPosition = new Vector2(i, MonsterLv3.transform.localPosition.y);
            MonsterLv3.GetComponent<Animator>().SetBool("muve", true);

            // Evaluated as (!DoorLevel3 && x in 350..490) || Levels != 3. The monster turns back
            // if the door is closed while it is in that band, or as soon as the level is no longer
            // 3.
            if(!DoorLevel3 && (MonsterLv3.transform.localPosition.x <= 490 && MonsterLv3.transform.localPosition.x >= 350) || Levels != 3)
            {
                MonsterLv3.GetComponent<Animator>().SetBool("muve", false);
                SaveLv3 = true;

                MonsterLv3_IE = StartCoroutine(Level3_Monster_IE2());
                break;
            }
            i = i - 1;
        }

        // Reaching Kira without turning back kills only while still on level 3 and with the
        // monster visible.
        if(!SaveLv3 && Levels == 3 && MonsterLv3.activeSelf)
        {
            Death();
        }
        StopCoroutine(Level3_Monster_IE());
    }
    IEnumerator Level3_Monster_IE2()
    {
        
        // Pauses 3 s, then walks right 3 units per pass until past 1110 and stops. Nothing
        // restarts the level 3 approach after this.
        yield return new WaitForSeconds(3);
        MonsterLv3.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);//смена направления

        float i = MonsterLv3.transform.localPosition.x;//для удобства перемещения
        while (i <= 1110)
        {
            yield return new WaitForSeconds(0.01f);
            i = i + 2;

            MonsterLv3.transform.localPosition = new Vector2(i, MonsterLv3.transform.localPosition.y);
            MonsterLv3.GetComponent<Animator>().SetBool("muve", true);
            i = i + 1;
        }
        MonsterLv3.GetComponent<Animator>().SetBool("muve", false);

        StopCoroutine(Level3_Monster_IE2());
    }

    public void Level3_Door()//на входе есть таймер, так что вызов функций тоже на входе
    {
        Audio_door.GetComponent<AudioSource>().Play();
        StartCoroutine(Level3_Door_IE());
    }
    IEnumerator Level3_Door_IE()
    {
        yield return new WaitForSeconds(Timer);

        // The animator bool, DoorLevel3 and BlackLv3 flip together, so they stay in step while
        // only this coroutine toggles them.
        DoorLv3.GetComponent<Animator>().SetBool("Door", !(DoorLv3.GetComponent<Animator>().GetBool("Door")));
        DoorLevel3 = !DoorLevel3;
        BlackLv3.SetActive(!BlackLv3.activeSelf);
        StopCoroutine(Level3_Door_IE());
    }

    public void Level3_Valve()//вызов на входе кнопки в браслетике
    {


        StartCoroutine(Audio_Timer_IE());
        // No gate here, unlike Level4_Valve: every call starts its own countdown and toggle.
        StartCoroutine(Level3_Valve_IE());

    }
    IEnumerator Level3_Valve_IE()
    {
        yield return new WaitForSeconds(Timer);

        // Toggled rather than set, so an even number of completed requests leaves the valve
        // closed.
        ValveLevel3 = !ValveLevel3;// шлюз открыт
        Audio_shluz.GetComponent<AudioSource>().Play();

        //проверка на то, не провалилась ли Кира в шлюз
        if (ValveLevel3 && DoorLevel3)//Смерть
        {
            Death();
        }
        else//монстр исчезает, если тикает сразу
        {
            MonsterLv3.SetActive(false);
        }


        StopCoroutine(Level3_Valve_IE());
    }



    IEnumerator Level4_Monster_IE()
    {
        SaveLv4 = false;
        // Placed at the start point at once, but it turns to face left only after a 3 s pause.
        MonsterLv4.transform.localPosition = new Vector2(840, -288);
        yield return new WaitForSeconds(3f);
        MonsterLv4.transform.localScale = new Vector3(-0.4f, 0.4f, 0.4f);



        float i = MonsterLv4.transform.localPosition.x;//для удобства перемещения
        while (i >= KiraLv4.transform.localPosition.x)
        {
            yield return new WaitForSeconds(0.01f);
            i = i - 2;
            MonsterLv4.transform.localPosition = new Vector2(i, MonsterLv4.transform.localPosition.y);
            MonsterLv4.GetComponent<Animator>().SetBool("muve", true);

            // The safe band is x in −396..−284 with the door closed. Unlike level 3, no test of
            // Levels ends this walk.
            if (!DoorLevel4 && (MonsterLv4.transform.localPosition.x <= -284 && MonsterLv4.transform.localPosition.x >= -396))
            {
                MonsterLv4.GetComponent<Animator>().SetBool("muve", false);
                SaveLv4 = true;

                MonsterLv4_IE = StartCoroutine(Level4_Monster_IE2());
                break;
            }
            i = i - 1;
        }

        // The kill check tests only the save flag and whether the monster is visible.
        if (!SaveLv4 && MonsterLv4.activeSelf)
        {
            Death();
        }
        StopCoroutine(Level4_Monster_IE());
    }
    IEnumerator Level4_Monster_IE2()
    {

        yield return new WaitForSeconds(3f);
        MonsterLv4.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);//смена направления

        float i = MonsterLv4.transform.localPosition.x;//для удобства перемещения
        // Walks back until past 840, then starts a new approach and stores its handle. The level 4
        // monster keeps cycling until StartLevel4 stops the stored phase.
        while (i <= 840)
        {
            yield return new WaitForSeconds(0.01f);
            i = i + 2;

            MonsterLv4.transform.localPosition = new Vector2(i, MonsterLv4.transform.localPosition.y);
            MonsterLv4.GetComponent<Animator>().SetBool("muve", true);
            i = i + 1;
        }
        MonsterLv4.GetComponent<Animator>().SetBool("muve", false);

        MonsterLv4_IE = StartCoroutine(Level4_Monster_IE());
        StopCoroutine(Level4_Monster_IE2());
    }

    public void Level4_Door()//на входе есть таймер, так что вызов функций тоже на входе
    {
        Audio_door.GetComponent<AudioSource>().Play();
        StartCoroutine(Level4_Door_IE());
    }
    IEnumerator Level4_Door_IE()
    {
        yield return new WaitForSeconds(Timer);

        DoorLv4.GetComponent<Animator>().SetBool("Door", !(DoorLv4.GetComponent<Animator>().GetBool("Door")));
        DoorLevel4 = !DoorLevel4;
        BlackLv4.SetActive(!BlackLv4.activeSelf);
        StopCoroutine(Level4_Door_IE());
    }

    public void Level4_Valve()//вызов на входе кнопки в браслетике
    {
        // Proceeds only while ValveLv4's animator has Bracelet set. Otherwise the call does
        // nothing: no sound and no countdown.
        if(ValveLv4.GetComponent<Animator>().GetBool("Bracelet"))
        {
            StartCoroutine(Audio_Timer_IE());
            StartCoroutine(Level4_Valve_IE());
        }
        

    }
    IEnumerator Level4_Valve_IE()
    {
        yield return new WaitForSeconds(Timer);

        ValveLevel4 = !ValveLevel4;// шлюз открыт
        Audio_shluz.GetComponent<AudioSource>().Play();

        //проверка на то, не провалилась ли Кира в шлюз
        if (ValveLevel4 && DoorLevel4)//Смерть
        {
            Death();
        }
        else//монстр исчезает, если тикает сразу
        {
            MonsterLv4.SetActive(false);
        }


        StopCoroutine(Level4_Valve_IE());
    }

    #endregion


    //переключение уровней
    private void Awake()
    {
        // The game opens on the start screen with every level root off.
        Levels = 0;
        StartLevel0();
    }
    public void Start_game()
    {
        // Only starts the Level0 animation; level 1 begins later, when Update sees Intro_start.
        Level0.GetComponent<Animator>().SetBool("Start", true);
        Button_sound.GetComponent<AudioSource>().Play();
    }
    public void StartLevel0()
    {
        Levels = 0;
        Level0.SetActive(true);
        Level1.SetActive(false);
        Level2.SetActive(false);
        Level3.SetActive(false);
        Level4.SetActive(false);
    }
    public void StartLevel1()
    {
        Levels = 1;
        Level0.SetActive(false);
        Level1.SetActive(true);
        Level2.SetActive(false);
        // Re-applies the open door on the newly activated level when DoorLevel1 is true. When it
        // is false the bool is left untouched.
        if (DoorLevel1)
            Door_GO.GetComponent<Animator>().SetBool("Door", true);
        Level3.SetActive(false);
        Level4.SetActive(false);
        // Panel decides for itself whether the level 1 story still needs showing.
        Panel.Panel_Enable();

    }
    public void StartLevel2()
    {
        // Level0 is not touched here; this method is reached from level 1, level 3 or Restart.
        Levels = 2;
        Level1.SetActive(false);
        Level2.SetActive(true);
        Level3.SetActive(false);
        Level4.SetActive(false);
        Panel.Panel_Enable();

    }
    public void StartLevel3()
    {
        Levels = 3;
        Level1.SetActive(false);
        Level2.SetActive(false);
        Level3.SetActive(true);
        Level4.SetActive(false);
        // Stopping the stored handle first keeps a single monster run going when level 3 is
        // entered again.
        if (MonsterLv3_IE != null)
            StopCoroutine(MonsterLv3_IE);
        MonsterLv3_IE = StartCoroutine(Level3_Monster_IE());
    }
    public void StartLevel4()
    {
        Levels = 4;
        Level1.SetActive(false);
        Level2.SetActive(false);
        Level3.SetActive(false);
        Level4.SetActive(true);
        if (MonsterLv4_IE != null)
            StopCoroutine(MonsterLv4_IE);
        MonsterLv4_IE = StartCoroutine(Level4_Monster_IE());
    }

    /// <summary>
    /// Turns all level roots off and re-enters the current level, showing again any monster a valve
    /// hid. Door and valve flags keep their values. Each StartLevelN leaves Levels at N, so only
    /// one of these ifs matches.
    /// </summary>
    public void Restart()//рестарт уровня полностью

    {
        Level1.SetActive(false);
        Level2.SetActive(false);
        Level3.SetActive(false);
        Level4.SetActive(false);

        if (Levels == 1)
        {
            StartLevel1();
        }
        if (Levels == 2)
        {  
            Monster_Level1.SetActive(true);
            StartLevel2();
        }
        if (Levels == 3)
        {
            MonsterLv3.SetActive(true);
            StartLevel3();
        }
        if (Levels == 4)
        {
            MonsterLv4.SetActive(true);
            StartLevel4();
        }

    }
    public void Exit_Game()
    {
        Application.Quit();
    }

    

    void Update()
    {

        
        Keyboard keyboard = Keyboard.current;

        // Checked in order, so with several digits held the highest wins: 2 and 4 give Timer = 4.
        if (keyboard.digit0Key.isPressed)
            Timer = 0;
        if (keyboard.digit1Key.isPressed)
            Timer = 1;
        if (keyboard.digit2Key.isPressed)
            Timer = 2;
        if (keyboard.digit3Key.isPressed)
            Timer = 3;
        if (keyboard.digit4Key.isPressed)
            Timer = 4;
        if (keyboard.digit5Key.isPressed)
            Timer = 5;
        

        // Cleared before starting, so level 1 starts once per raise of the flag.
        if (Intro_start == true)//начало первого уровня со старта
        {
            Intro_start = false;
            StartLevel1();
        }
        // Level 2's danger is this monster, which Level2_Valve hides and Restart shows again.
        // Reaching x >= 300 while it is visible calls Death on every frame the condition holds.
        if (KiraLv2.transform.localPosition.x >= 300 && Monster_Level1.activeSelf == true)
        {

            Death();
        }

        // Besides its walk, the level 3 monster also kills at x >= 1000 while visible.
        if (KiraLv3.transform.localPosition.x >= 1000 && MonsterLv3.activeSelf == true)
        {

            Death();
        }
        
    }
}
