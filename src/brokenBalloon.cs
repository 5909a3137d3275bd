/*
 * Picks a random sprite for its image at start. When an arrow-tagged collider enters its trigger,
 * it spawns brokenPrefab under brokenPut and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class brokenBalloon : MonoBehaviour
{
    public List<Sprite> broken;
    public GameObject brokenPrefab;
    public GameObject brokenPut;
    GameObject obj=null;
    void Start()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1 and
        // the list needs at least one sprite.
        gameObject.GetComponent<Image>().sprite = broken[Random.Range(0, broken.Count)];
    }


    void Update()
    {

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        print("aaaa");
        if (collision.tag == "arrow")
        {
            obj= Instantiate(brokenPrefab);
            obj.transform.parent = brokenPut.transform;
            destroyBroken();
        }
    }
    public void destroyBroken() { Destroy(this.gameObject); }
}
