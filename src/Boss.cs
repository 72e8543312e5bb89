using UnityEngine;

public class Boss : MonoBehaviour {
}
