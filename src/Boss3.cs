using UnityEngine;

public class Boss3 : Boss {

	public bool isMoveToPlayer;
	public bool isMoveLeft;
}
