/*
 * Waits eight seconds and then finds an object tagged AnatomyRoot. If one exists, every child of
 * this object is moved under it. If none exists, this object becomes the root itself by adding
 * AnatomyRoot and taking the tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TempAnatomyRoot : MonoBehaviour {
	
	// Use this for initialization
	IEnumerator Start () 
    {
        yield return new WaitForSeconds(8f);
        GameObject _anatomyRoot = GameObject.FindGameObjectWithTag("AnatomyRoot");
        if (_anatomyRoot != null)
        {
            Debug.Log("AnatomyRoot FOUND");
            // Children are copied into a list first, because reparenting while iterating the
            // transform would change the collection being walked.
            List<Transform> moveChildren = new List<Transform>();
            foreach (Transform child in transform)
            {
                moveChildren.Add(child);
            }

            Transform[] actualMove = moveChildren.ToArray();
            for (int i = 0; i < actualMove.Length; i++)
            {
                actualMove[i].SetParent(_anatomyRoot.transform);
            }
            gameObject.name = "_TempAnatomyRoot";
        }
        else
        {
            Debug.Log("AnatomyRoot NOT FOUND");
            gameObject.AddComponent<RenrelorAnatomy.AnatomyRoot>();
            gameObject.tag = "AnatomyRoot";
        }
    }
}
