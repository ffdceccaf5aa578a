/*
 * Moves the character left and right with the A/D or arrow keys between two x limits, Wall1 and
 * Wall2. It drives the Run, Bracelet and F animator flags, and calls Map to change level when F is
 * pressed at a wall. Update turns input into moveX and picks Wall2 from Map's current level and
 * door state. FixedUpdate then writes moveX and moveY to the local position and clamps it to
 * Wall1..Wall2. Map is shared state: Levels, DoorLevel1/3/4 and Timer are read every frame, and
 * StartLevel1–4 are called from here.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class Kira : MonoBehaviour
{
    public float speed;
    public GameObject Kira_GO;
    float moveX, moveY;
    public float StartX, StartY;
    public float Wall1, Wall2;
    public float ScaleX, ScaleY, StartScaleX, StartScaleY;

    public GameObject Bracelet, Time_Bracelet, Valve, F;

    public Map Map;

    public GameObject Death_GO, Audio_bracelet, Audio_Kira;



    /// <summary>
    /// Unity calls this each time the object becomes active in the hierarchy, so each activation
    /// puts the character back at StartX, StartY with its start scale.
    /// </summary>
    private void OnEnable()//изначальные значения перемещения
    {
        moveX = StartX;
        moveY = StartY;
        ScaleX = StartScaleX;
        ScaleY = StartScaleY;
        transform.localPosition = new Vector2(StartX, StartY);
    }

    void Update()//перемещение и анимации
    {

        // The wall test reads the position drawn by the last FixedUpdate, not moveX. A step of 8
        // can carry moveX up to 8 past Wall1, and FixedUpdate clamps only the drawn x. Example:
        // Wall1 = -900 and x = -896 give moveX = -904, drawn at -900.
        if (Keyboard.current.aKey.isPressed || Keyboard.current.leftArrowKey.isPressed)
        {
            if (transform.localPosition.x <= Wall1)
                moveX = Wall1;
            else
                moveX -= 8;

            // A negative x scale mirrors the character to face left. The bracelet timer and F
            // objects get their own x scale switched with every change of direction.
            transform.localScale = new Vector3(-ScaleX, ScaleY, 0.5f);
            Kira_GO.GetComponent<Animator>().SetBool("Run", true);

            Time_Bracelet.transform.localScale = new Vector3(-1f, 1f, 1f);
            F.transform.localScale = new Vector3(-1f, 1f, 1f);

            // The sound starts only when it is not already playing, so holding a key does not
            // restart it every frame.
            if (!Audio_Kira.GetComponent<AudioSource>().isPlaying)
                Audio_Kira.GetComponent<AudioSource>().Play();
        }
        else if (Keyboard.current.dKey.isPressed || Keyboard.current.rightArrowKey.isPressed)//перемещение
        {

            if (transform.localPosition.x >= Wall2)
                moveX = Wall2;
            else
                moveX += 8;

            transform.localScale = new Vector3(ScaleX, ScaleY, 0.5f);

            Kira_GO.GetComponent<Animator>().SetBool("Run", true);

            Time_Bracelet.transform.localScale = new Vector3(1f, 1f, 1f);
            F.transform.localScale = new Vector3(1f, 1f, 1f);

            if (!Audio_Kira.GetComponent<AudioSource>().isPlaying)
                Audio_Kira.GetComponent<AudioSource>().Play();
        }
        else
        {
            // With neither direction held only Run is cleared; moveX keeps its value, so the
            // character stays put.
            Kira_GO.GetComponent<Animator>().SetBool("Run", false);
        }

        if (Keyboard.current.eKey.isPressed)//браслет
        {
            Kira_GO.GetComponent<Animator>().SetBool("Bracelet", true);
            Bracelet.GetComponent<Animator>().SetBool("Bracelet", true);

            // On level 4 the valve flag is raised only when x >= -390. On other levels every E
            // press raises it, and the Kira and bracelet animations play on all levels.
            if(Map.Levels == 4)//чтобы нельзя было повторить при открытом шлюзе(просто анимацию можно сделать)
            {
                if(transform.localPosition.x >= -390)//это нельзя делать в темноте :)
                {
                    Valve.GetComponent<Animator>().SetBool("Bracelet", true);
                }
            }
            else
                Valve.GetComponent<Animator>().SetBool("Bracelet", true);
        }
        else
        {
            // Releasing E clears all three Bracelet flags together.
            Kira_GO.GetComponent<Animator>().SetBool("Bracelet", false);
            Bracelet.GetComponent<Animator>().SetBool("Bracelet", false);
            Valve.GetComponent<Animator>().SetBool("Bracelet", false);
        }

        //перемещение в шлюзы
        //если дверь исчезает, то изменяется конец перемещения 
        //4й уровень - появление двери в шлюзе

        if (transform.localPosition.x >= Wall2)
        {
            
            // At the right wall the F prompt is raised on level 1 with DoorLevel1 open, always on
            // level 2, and on level 3 with DoorLevel3 open. It is not cleared at the walls, only
            // by the final else branch when Kira is away from both.
            if (Map.Levels == 1 && Map.DoorLevel1)
            {
                Kira_GO.GetComponent<Animator>().SetBool("F", true);
                
            }
            else if (Map.Levels == 2)
            {
                Kira_GO.GetComponent<Animator>().SetBool("F", true);
                
            }
            else if(Map.Levels == 3 && Map.DoorLevel3)
            {
                Kira_GO.GetComponent<Animator>().SetBool("F", true);
                
            }
            
            // F is read as held, so the level change is requested on each frame the key is down
            // while these conditions hold.
            if(Keyboard.current.fKey.isPressed)
            {
                if (Map.Levels == 1 && Map.DoorLevel1)
                {
                    Map.StartLevel2();

                }
                else if (Map.Levels == 2)
                {
                    Map.StartLevel3();
                }
                else if (Map.Levels == 3 && Map.DoorLevel3)
                {
                    Map.StartLevel4();
                }
                    
            }

            
        }
        else if(transform.localPosition.x <= Wall1)
        {
            if(Map.Levels == 2)
            {
                Kira_GO.GetComponent<Animator>().SetBool("F", true);
            }
            else if(Map.Levels == 3)
            {
                Kira_GO.GetComponent<Animator>().SetBool("F", true);
            }

            // These are two separate ifs, but after StartLevel1 sets Levels to 1 the second test
            // fails. So level 2 leads only to level 1, and level 3 only to level 2.
            if (Keyboard.current.fKey.isPressed)
            {
                if (Map.Levels == 2)
                {
                    Map.StartLevel1();

                }
                if(Map.Levels == 3)
                {
                    Map.StartLevel2();
                }
            }
        }
        else
        {
            Kira_GO.GetComponent<Animator>().SetBool("F", false);
        }


        //Можно перемещаться во весь экран после перехода в др уровень
        //правая стена
        Time_Bracelet.GetComponent<Text>().text = Map.Timer.ToString();//браслет с таймером
        // Wall2 is chosen after the wall checks, so a change applies from the next FixedUpdate and
        // the next frame's checks. Level 0 keeps the last value. Example: on level 3, closing the
        // door drops Wall2 from 1271 to 7.
        if (Map.Levels == 1)
        {
            Wall2 = 578;
        }
        if (Map.Levels == 2)
        {
            Wall2 = 813;
        }
        if (Map.Levels == 3 && Map.DoorLevel3)
        {
            Wall2 = 1271;
        }
        else if(Map.Levels == 3 && !Map.DoorLevel3)
        {
            Wall2 = 7;
        }
            
        // On level 4 the right limit is 1020 with DoorLevel4 open and -689 with it closed.
        if(Map.Levels == 4 && Map.DoorLevel4)
        {
            Wall2 = 1020;
        }
        else if(Map.Levels == 4 && !Map.DoorLevel4)
        {
            Wall2 = -689;
        }
    }
    /// <summary>
    /// Position is set only here. Clamping fixes the drawn x but leaves moveX as it was.
    /// </summary>
    private void FixedUpdate()//вывод анимации перемещения
    {
        transform.localPosition = new Vector2(moveX, moveY);

        // Example: with Wall2 = 813, moveX = 820 is drawn at x = 813.
        if (transform.localPosition.x <= Wall1)
        {
            transform.localPosition = new Vector2(Wall1, moveY);
        }
        else if (transform.localPosition.x >= Wall2)
        {
            transform.localPosition = new Vector2(Wall2, moveY);
        }
    }
    
}
