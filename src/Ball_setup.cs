/*
 * Gives each ball a random look and a temporary "wrong" mark, and spawns a hit effect on 2D
 * collisions. Start picks one of five sprite and contact-effect prefab pairs, shows the sprite on
 * the child renderer and spins the ball to a random angle. change_name and the recover coroutine
 * share a counter, so overlapping marks restore the saved name and text only once. Collisions
 * spawn an effect at the first contact point, but only while system_config.is_particle_on is set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Ball_setup : MonoBehaviour
{
    public Sprite sp;

    string MLP_path;
    GameObject MeteorLightPrefab;

    string old_name;
    string old_txt;
    int marks;
    public GameObject touchwall_effect;
    int ranVal;

    // Use this for initialization
    void Start()
    {
        ranVal = UnityEngine.Random.Range(1, 6); //get random value from 1 to 5
        switch (ranVal)
        {
            case 1:
                sp = Resources.Load<Sprite>("Image/b_c");
                MeteorLightPrefab = (GameObject)Resources.Load("Prefab/ContactPoint/b");
                break;
            case 2:
                sp = Resources.Load<Sprite>("Image/g_c");
                MeteorLightPrefab = (GameObject)Resources.Load("Prefab/ContactPoint/g");
                break;
            case 3:
                sp = Resources.Load<Sprite>("Image/p_c");
                MeteorLightPrefab = (GameObject)Resources.Load("Prefab/ContactPoint/p");
                break;
            case 4:
                sp = Resources.Load<Sprite>("Image/r_c");
                MeteorLightPrefab = (GameObject)Resources.Load("Prefab/ContactPoint/r");
                break;
            case 5:
                sp = Resources.Load<Sprite>("Image/y_c");
                MeteorLightPrefab = (GameObject)Resources.Load("Prefab/ContactPoint/y");
                break;
        }
        // The sprite goes to the first SpriteRenderer that GetComponentInChildren finds, which may
        // be on this object itself.
        GetComponentInChildren<SpriteRenderer>().sprite = sp;
        // The z-axis spin uses a float range, so any angle from 0 to 360 degrees is possible.
        transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f)));
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Saves the current name and text before showing "X". A call while the mark is still on keeps
    /// the saved ones.
    /// </summary>
    public void change_name()
    {
        if (marks++ == 0)
        {
            old_name = gameObject.name;
            old_txt = gameObject.GetComponentInChildren<TextMesh>().text;
        }
        gameObject.GetComponentInChildren<TextMesh>().text = "X";
        // A "p2" tag gives "wrong_p2"; every other tag, including none, gives "wrong".
        if (gameObject.tag != "p2")
        {
            gameObject.name = "wrong";
        }
        else
        {
            gameObject.name = "wrong_p2";
        }
        StartCoroutine(recover());
    }

    IEnumerator recover()
    {
        // The wrong mark stays until 0.8 s after the last call, then both values are restored.
        yield return new WaitForSeconds(0.8f);
        // With two calls 0.3 s apart, marks goes 0→1→2; the first coroutine leaves 1 at 0.8 s, and
        // the second reaches 0 at 1.1 s and restores.
        if (--marks == 0)
        {
            gameObject.GetComponentInChildren<TextMesh>().text = old_txt;
            gameObject.name = old_name;
        }
    }

    void OnCollisionEnter2D(Collision2D pOther)
    {
        // Only the first contact is used, even when the collision reports several.
        ContactPoint2D contact = pOther.contacts[0];
        // ★★★ 碰撞點: contact.point
        // ★★★ 碰撞平面的法線向量: contact.normal
        Quaternion contactRotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
        Vector3 contactPosition = contact.point;

        // particle off的狀態下不會顯示
        if (!system_config.is_particle_on) return;

        //反射後產生明亮粒子效果
        if (pOther.gameObject.name == "BG")
        {
            if (touchwall_effect != null)
            {


                Instantiate(touchwall_effect, contactPosition, contactRotation);
            }
        }
        else if (MeteorLightPrefab != null)
        {
            Instantiate(MeteorLightPrefab, contactPosition, contactRotation);
        }
    }
}
