/*
 * Plays the game through one scripted session. Each step calls a menu or script method, runs
 * frames with Host.Frame or Scenes.Wait, and stages contacts by hand with Scenes.Touch. It then
 * prints a line tagged with the active scene's name. The order matters: objects are looked up by
 * name only after the scene that makes them has loaded and its scripts have started.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays one route from the main menu as a player would: into level 1, a cut, a star, the candy
/// fed to OmNom, the result menu and on to level 2. Prints what each step changed.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        Show("Start");

        Object.FindObjectOfType<MainMenu>().PlayButtonClick();
        // One frame is enough for a scene load that the click requests, because Host.Frame loads a
        // requested scene at the end of the frame.
        Host.Frame(Scenes.Step);
        Show("Play");

        Object.FindObjectOfType<BoxesMenu>().BoxClick();
        Host.Frame(Scenes.Step);
        Show("Box");

        Object.FindObjectOfType<LevelsMenu>().LevelClick(1);
        // Two frames are needed. The first loads any requested scene and awakens its scripts once
        // it is built. The second runs their Start.
        Scenes.Wait(2 * Scenes.Step);
        Lolipop candy = Object.FindObjectOfType<Lolipop>();
        Animator curtains = Scenes.Find("Curtains").GetComponent<Animator>();
        Show("Level 1: curtains unpacking " + curtains.GetBool("Unpacking") + ", candy " + Body(candy));

        Object.FindObjectOfType<Curtains>().UnpackingScene();
        Scenes.Wait(1);
        RopeHinge rope = Scenes.Find("Hook 1").GetComponent<RopeHinge>();
        Show("UnpackingScene: candy " + Body(candy) + ", rope of " + rope.transform.childCount + " links, " +
            candy.GetRopes().Count + " ropes on the candy");

        // Index 9 is the tenth child of the hook's transform, in the order the children were
        // parented.
        GameObject link = rope.transform.GetChild(9).gameObject;
        Input.mousePosition = link.transform.position;
        Input.SetMouseButton(0, true);
        Host.Frame(Scenes.Step);
        // With the button held and the mouse over the link, the contact between the cutter and the
        // link is staged by hand, as no physics runs.
        Scenes.Touch(Scenes.Find("Cutter"), link);
        Input.SetMouseButton(0, false);
        // 2.2 seconds at 0.02 seconds a frame is about 110 frames.
        Scenes.Wait(2.2f);
        Show("Cut: rope cut " + rope.IsCut + ", " + rope.transform.childCount + " links left, " +
            candy.GetRopes().Count + " rope on the candy");

        Scenes.Touch(candy.gameObject, Scenes.Find("Star 1"));
        Show("Star: " + Object.FindObjectOfType<GameManager>().NumberStars + " star, HUD star 1 shown " +
            Scenes.Find("HUD Star 1").activeSelf);

        OmNom omNom = Object.FindObjectOfType<OmNom>();
        // This puts the candy one unit above OmNom, which BuildLevel places at (0, -3). The next
        // frame lets Update scripts see the new position.
        candy.transform.position = new Vector3(0, -2);
        Host.Frame(Scenes.Step);
        Show("Candy near OmNom: mouth open " + omNom.IsNear);

        Scenes.Touch(candy.gameObject, omNom.gameObject);
        Scenes.Wait(1);
        // Once destroyed, the candy compares equal to null through the engine Object's ==
        // operator.
        Show("Eaten: candy gone " + (candy == null));

        omNom.Winning();
        Scenes.Wait(1.6f);
        Show("Winning: curtains closed " + curtains.GetBool("Close") + ", result menu shown " +
            Scenes.Find("ResultMenu").activeSelf + " with " + ResultStars() + " of 3 stars");

        Object.FindObjectOfType<UIManager>().ResultNextLevelButtonPointerUp();
        Scenes.Wait(2 * Scenes.Step);
        Object.FindObjectOfType<Curtains>().OpenNextLevel();
        Show("Next level: curtains open " + Scenes.Find("Curtains").GetComponent<Animator>().GetBool("Open") +
            ", candy " + Body(Object.FindObjectOfType<Lolipop>()));
    }

    private static string Body(Lolipop candy)
    {
        return candy.GetComponent<Rigidbody2D>().bodyType.ToString();
    }

    private static int ResultStars()
    {
        int shown = 0;
        for (int i = 1; i <= 3; i++)
        {
            // Stars creates the result stars inactive, so only the ones shown since then are
            // counted.
            shown += Scenes.Find("Result Star " + i).activeSelf ? 1 : 0;
        }
        return shown;
    }

    private static void Show(string step)
    {
        System.Console.WriteLine($"== {step} [scene {SceneManager.GetActiveScene().name}]");
    }
}
