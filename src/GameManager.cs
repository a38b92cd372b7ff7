/*
 * Keeps the round's shared state in statics read and written by other components: health, the
 * drain and fill flags set by Charge, and the kill count raised by Enemycon. Update turns the
 * flags into health change and calls Defeat at zero; a self-restarting coroutine counts survival
 * time; Defeat stops spawning, shows the time and stores the best time in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static float health = 100;
    public static bool drain, fill;
    public GameObject healparticle;
    public GameObject Player;
    public bool startbool;
    public GameObject cameras;
    public Animator anim;
    public TextMeshProUGUI killtext, timetext;

    private bool defeated;
    public static int kills;
    int timesec, timemin;
    public TextMeshProUGUI defmin, defsec, highmin, highsec;
    public int highscoremin, highscoresec;
    void Start()
    {
        // Statics outlive a scene reload, so they are reset here on every load.
        health = 100;
        kills = 0;

        anim.SetBool("Defeat", false);
        FindObjectOfType<AudioManager>().Play("Main");
        FindObjectOfType<AudioManager>().Stop("Defeat");
        drain = false;
        fill = false;
        // In menu mode spawning and the timer wait for Startgame; otherwise the round starts at
        // once.
        if (startbool)
        {
            anim.SetBool("Startable", true);
            cameras.transform.position = new Vector3(5.3074f, 6.7053f, 30.239f);
        }
        else
        {
            StartCoroutine(starttimer());
            Spawner.spawning = true;
        }
    }

    void Update()
    {
        if (drain == true && health > 0)
        {
            // Draining costs 10 per second and filling gives 15, so standing on both nets +5 per
            // second.
            health -= 10 * Time.deltaTime;
        }
        // Healing only runs below 85, so it stops at about that level.
        if (fill == true && health < 85)
        {
            healparticle.SetActive(true);
            health += 15 * Time.deltaTime;
        }
        else
        {
            healparticle.SetActive(false);
        }
        // This repeats every frame at zero health; the defeated flag makes Defeat act once.
        if (health <= 0)
        {
            Destroy(Player);
            Defeat();
        }
        killtext.text = ("Kills:" + string.Format("{0:00}", kills));
    }

    public void Startgame()
    {
        anim.SetBool("Start", true);
        Spawner.spawning = true;
        FindObjectOfType<AudioManager>().Play("Button");
        StartCoroutine(starttimer());
    }

    /// <summary>
    /// Each call waits one second and adds a second, or rolls over at 59, then starts
    /// itself again until defeat.
    /// </summary>
    IEnumerator starttimer()
    {
        if (defeated == false)
        {
            if (timesec < 59)
            {
                yield return new WaitForSeconds(1);
                timesec++;
            }
            else
            {
                yield return new WaitForSeconds(1);
                timemin++;
                timesec = 0;
            }
            StartCoroutine(starttimer());
            timetext.text = ("Time: " + string.Format("{0:00}", timemin) + ":" + string.Format("{0:00}", timesec));
        }
    }

    public void Defeat()
    {
        if (defeated == false)
        {
            print("def");
            FindObjectOfType<AudioManager>().Stop("Main");
            FindObjectOfType<AudioManager>().Play("Defeat");
            anim.SetBool("Defeat", true);
            defeated = true;
            Spawner.spawning = false;
            defmin.text = (string.Format("{0:00}", timemin) + " Minutes");
            defsec.text = (string.Format("{0:00}", timesec) + " Seconds");
            // Minutes are compared first: with 2:30 stored, a 2:45 run wins on seconds and 3:05 on
            // minutes, while 1:59 is skipped. Missing keys read as 0.
            if (timemin >= PlayerPrefs.GetInt("Highscoremin"))
            {
                if (timemin == PlayerPrefs.GetInt("Highscoremin"))
                {
                    if (timesec > PlayerPrefs.GetInt("Highscoresec"))
                    {
                        PlayerPrefs.SetInt("Highscoresec", timesec);
                        PlayerPrefs.SetInt("Highscoremin", timemin);
                    }
                }
                else {PlayerPrefs.SetInt("Highscoresec", timesec);
                    PlayerPrefs.SetInt("Highscoremin", timemin);
                }
            }
            // The shown best time is read back from PlayerPrefs, so it is the stored record
            // whether or not this run beat it.
            highmin.text = (string.Format("{0:00}", PlayerPrefs.GetInt("Highscoremin")) + " Minutes");
            highsec.text = (string.Format("{0:00}", PlayerPrefs.GetInt("Highscoresec")) + " Seconds");

        }
    }

    public void Restart()
    {
        // Reloading scene 0 runs Start again, which resets health, kills and the drain and fill flags.
        SceneManager.LoadScene(0);
    }
}
