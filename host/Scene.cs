/*
 * Builds the game scene in code: a Map with its sounds, a music player, the intro, four levels
 * each with its own Kira, and a Canvas with the story panel. It fills their fields as an inspector
 * would. Engine.New must run first because it clears the behaviour list that AddComponent fills.
 * Engine.Load must run last, so Awake and OnEnable reach behaviours only once every field is set.
 * The static helpers each create one GameObject under a parent and return it or a component on it.
 */
using UnityEngine;
using UnityEngine.UI;

//сцена игры вместо .unity: объекты и поля, как их задал бы инспектор
public class Scene
{
    public Map Map;
    /// <summary>
    /// The index equals the level number; index 0 stays null.
    /// </summary>
    public Kira[] Kira = new Kira[5];//кира каждого уровня
    public Music_val Music;

    public Scene()
    {
        Engine.New();
        Map = New<Map>("Map", null);
        Map.Button_sound = Sound("Button_sound", "button", 0.5f, null);
        Map.Audio_door = Sound("Audio_door", "door", 1, null);
        Map.Audio_shluz = Sound("Audio_shluz", "shluz", 2, null);
        Map.Audio_Timer = Sound("Audio_Timer", "tick", 0.2f, null);
        foreach (var sound in new[] { Map.Button_sound, Map.Audio_door, Map.Audio_shluz, Map.Audio_Timer })
            sound.AddComponent<Sound_val>();

        Music = New<Music_val>("Music", null);
        Music.gameObject.AddComponent<AudioSource>();
        // Seven clips of 20 s each; the stub AudioSource counts a clip as playing for its length,
        // so each song lasts 1000 frames.
        Music.Music_list = new AudioClip[7];
        for (int i = 0; i < Music.Music_list.Length; i++)
            Music.Music_list[i] = new AudioClip("song" + (i + 1), 20);

        Map.Level0 = Anim("Level0", null);
        Map.Level0.AddComponent<Intro>().Intro_stop = new Intro_stop();

        Map.Level1 = Anim("Level1", null);
        Map.Door_GO = Anim("Door_GO", Map.Level1);
        Kira[1] = New_Kira(Map.Level1, Map.Door_GO, 0, -700, 578);

        Map.Level2 = Anim("Level2", null);
        Map.Monster_Level1 = new GameObject("Monster_Level1", Map.Level2);
        Kira[2] = New_Kira(Map.Level2, Anim("ValveLv2", Map.Level2), 0, -700, 813);
        Map.KiraLv2 = Kira[2].gameObject;

        Map.Level3 = Anim("Level3", null);
        Map.MonsterLv3 = Anim("MonsterLv3", Map.Level3);
        Map.DoorLv3 = Anim("DoorLv3", Map.Level3);
        Map.ValveLv3 = Anim("ValveLv3", Map.Level3);
        Map.BlackLv3 = new GameObject("BlackLv3", Map.Level3);
        Map.BlackLv3.SetActive(false);//дверь открыта, свет есть
        Kira[3] = New_Kira(Map.Level3, Map.ValveLv3, -300, -700, 1271);
        Map.KiraLv3 = Kira[3].gameObject;

        Map.Level4 = Anim("Level4", null);
        Map.MonsterLv4 = Anim("MonsterLv4", Map.Level4);
        Map.DoorLv4 = Anim("DoorLv4", Map.Level4);
        Map.ValveLv4 = Anim("ValveLv4", Map.Level4);
        Map.BlackLv4 = new GameObject("BlackLv4", Map.Level4);//дверь закрыта, темно
        Kira[4] = New_Kira(Map.Level4, Map.ValveLv4, -800, -1000, -689);
        Map.KiraLv4 = Kira[4].gameObject;

        var canvas = new GameObject("Canvas", null);
        var panel = Map.Panel = canvas.AddComponent<Panel>();
        panel.Map = Map;
        panel.Panel_GO = new GameObject("Panel_GO", canvas);
        // Panel_GO and Education start hidden; SetActive before Engine.Load logs nothing and sends
        // no messages.
        panel.Panel_GO.SetActive(false);
        panel.Text_Panel = New<Text>("Text_Panel", panel.Panel_GO).gameObject;
        panel.Timur = new GameObject("Timur", panel.Panel_GO);
        panel.Kira = new GameObject("Kira", panel.Panel_GO);
        panel.Timur_GO = new GameObject("Timur_GO", canvas);
        panel.Black_GO = Anim("Black_GO", canvas);
        panel.Education = new GameObject("Education", canvas);
        panel.Education.SetActive(false);
        panel.Sound_text = Sound("Sound_text", "text", 0.2f, canvas);
        // Dialog[i] reads "Line i", so tests can tell from the text which line is shown.
        panel.Dialog = new string[18];//текста истории в файлах нет
        for (int i = 0; i < panel.Dialog.Length; i++)
            panel.Dialog[i] = "Line " + i;

        Engine.Load();
    }

    /// <summary>
    /// Creates a Kira named after its level (Level1 gives KiraLevel1), with child objects for
    /// animation, bracelet, bracelet time, F and step sound. Valve gets the Bracelet bool when e is
    /// held; level 1 passes its door here. Wall1 and Wall2 are per-level x limits: the Walking test
    /// expects level 1's Kira to stop at -700 going left and 578 going right.
    /// </summary>
    Kira New_Kira(GameObject level, GameObject valve, float startX, float wall1, float wall2)
    {
        var kira = New<Kira>("Kira" + level.name, level);
        kira.Map = Map;
        kira.Kira_GO = Anim("Kira_GO", kira.gameObject);
        kira.Bracelet = Anim("Bracelet", kira.gameObject);
        kira.Time_Bracelet = New<Text>("Time_Bracelet", kira.gameObject).gameObject;
        kira.F = new GameObject("F", kira.gameObject);
        kira.Audio_Kira = Sound("Audio_Kira", "steps", 0.4f, kira.gameObject);
        kira.Valve = valve;
        kira.StartX = startX;
        kira.StartY = -250;
        kira.Wall1 = wall1;
        kira.Wall2 = wall2;
        kira.StartScaleX = kira.StartScaleY = 0.5f;
        return kira;
    }

    static T New<T>(string name, GameObject parent) where T : Component, new()
    {
        return new GameObject(name, parent).AddComponent<T>();
    }

    static GameObject Anim(string name, GameObject parent)
    {
        return New<Animator>(name, parent).gameObject;
    }

    /// <summary>
    /// length is in seconds and sets how long isPlaying stays true; for example 0.5 s lasts 25
    /// frames of 0.02 s.
    /// </summary>
    static GameObject Sound(string name, string clip, float length, GameObject parent)
    {
        var source = New<AudioSource>(name, parent);
        source.clip = new AudioClip(clip, length);
        return source.gameObject;
    }
}

//контроллер аниматора меню: "Start" запускает интро, на выходе из него Intro_stop
public class Intro : MonoBehaviour
{
    public StateMachineBehaviour Intro_stop;
    /// <summary>
    /// Grows by 0.02 per Update only while Start is set, and is never reset, even when Level0 is
    /// hidden and its animator cleared.
    /// </summary>
    float time;

    void Update()
    {
        // About 100 Updates after Start is set, the exit callback fires. Menu_and_start sees level
        // 0 after 90 frames and level 1 after 12 more. It fires again on each later Update while
        // Start stays true and Level0 stays shown. If Start is set again, it fires at once because
        // time is already past 2.
        if (GetComponent<Animator>().GetBool("Start") && (time += 0.02f) >= 2)
            Intro_stop.OnStateExit(GetComponent<Animator>(), new AnimatorStateInfo(), 0);
    }
}
