/*
 * When the player ball first enters this trigger, it does four things. It asks the level generator
 * to swap friends and enemies, using the integer parsed from the gate's own object name. It sets
 * the player's colour index and ball to the gate's colour. It also spawns a fading shell tinted
 * with the mirrored material. Friend or enemy blocks that pass through are either destroyed, when
 * laser destruction is enabled, or converted into friends that take on the gate's name, hierarchy
 * position and material. At start the gate shows its four children and tints two of them
 * half-transparent from the first two level materials.
 */
using UnityEngine;

public class ColorSwap : MonoBehaviour
{
	public int color;

	private bool isUsedByPlayer;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject != null)
		{
			if (other.gameObject.CompareTag("Player"))
			{
				if (isUsedByPlayer)
				{
					return;
				}
				// The gate's name must be an integer string: an empty name parses to 0, and any
				// other non-number throws ArgumentException with the level number and name in the
				// message.
				int line = gameObject.name.ToInt("Current line parameter pass to swap function in csv: " + GameManager.instance.levelGenerator.levelNumber + "/" + gameObject.name);
				LevelGenerator levelGenerator = GameManager.instance.levelGenerator;
				levelGenerator.SwapFriendEnemy(line);
				StopAllCoroutines();
				GameManager.instance.levelGenerator.playerColorIndex = color;
				other.gameObject.GetComponent<PlayerController>().setColorAndShape(levelGenerator.materials[color].color, color);
				// Mirrors the colour index within 0..2: colour 0 gives material 2, colour 1 gives
				// 1, and colour 2 gives 0.
				int mirroredColor = 2 - color;
				GameObject shell = Instantiate(levelGenerator.playerController.ballShellPref, levelGenerator.playerController.transform.position, levelGenerator.playerController.transform.rotation, levelGenerator.playerController.transform.parent);
				shell.GetComponent<ShellFadeOut>().color = levelGenerator.materials[mirroredColor].color;
				shell.GetComponent<ShellFadeOut>().fractureMat.SetColor("_Color", levelGenerator.materials[mirroredColor].color);
				// Marks the gate as spent so that a later re-entry returns early and never
				// triggers a second swap.
				isUsedByPlayer = true;
			}
			else if (other.gameObject.CompareTag("Friend") || other.gameObject.CompareTag("Enemy"))
			{
				if (GameManager.instance.laserCanDestroy)
				{
					Destroy(other.gameObject);
					return;
				}
				other.gameObject.tag = "Friend";
				// The converted block copies the gate's name and sibling index, so it sits at the
				// gate's place among its siblings and carries the same number in its name.
				other.gameObject.name = gameObject.name;
				other.transform.SetSiblingIndex(transform.GetSiblingIndex());
				other.gameObject.GetComponent<MeshRenderer>().material = GameManager.instance.levelGenerator.materials[color];
			}
		}
	}

	private void Start()
	{
		swapColors();
	}

	private void swapColors()
	{
		transform.GetChild(0).gameObject.SetActive(true);
		transform.GetChild(1).gameObject.SetActive(true);
		transform.GetChild(2).gameObject.SetActive(true);
		transform.GetChild(3).gameObject.SetActive(true);
		// These are shared materials, so setting their colour changes every renderer that uses
		// them, not just this gate.
		Material secondMaterial = transform.GetChild(1).GetComponent<MeshRenderer>().sharedMaterial;
		Material firstMaterial = transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial;
		Color secondColor = GameManager.instance.levelGenerator.materials[1].color;
		Color firstColor = GameManager.instance.levelGenerator.materials[0].color;
		// Half alpha on both copies; the level materials themselves keep their own alpha, because
		// Color is a struct.
		firstColor.a = 0.5f;
		secondColor.a = 0.5f;
		firstMaterial.SetColor("_Color", firstColor);
		secondMaterial.SetColor("_Color", secondColor);
	}
}
