/*
 * Reports whether this page is currently visible in the hierarchy.
 */
using UnityEngine;

public class MarryFlowerPage : MonoBehaviour {
    public bool isOpen() {
        return this.gameObject.activeInHierarchy;
    }
}
