/*
 * Polls the keyboard each frame and starts a skill for whichever side has the turn, passing
 * control to GreenSkill or RedSkill. A skill starts only when its cooldown slot is 0 and that
 * side's movement lock is off.
 */
using UnityEngine;

public class CastSkill : MonoBehaviour
{
    private void Update()
    {
        // Green is handled first and returns, so only one side can cast in a frame.
        if (Manager.GreenTurn)
        {
            GreenCast();
            return;
        }
        if (!Manager.GreenTurn) RedCast();
    }
    private bool GreenCast()
    {
        bool isSkill = false;
        if (!Manager.LockGreenMove)
        {
            // G, H, J and K map to cooldown slots 0 to 3, and the else-if chain starts at most one
            // skill per frame.
            if (Input.GetKeyDown(KeyCode.G) && Manager.GreenCoolDown[0] == 0)
            {
                GreenSkill.PerformDig();
                isSkill = true;
            }
            else if (Input.GetKeyDown(KeyCode.H) && Manager.GreenCoolDown[1] == 0)
            {
                GreenSkill.PlantTree();
                isSkill = true;
            }
            else if (Input.GetKeyDown(KeyCode.J) && Manager.GreenCoolDown[2] == 0)
            {
                GreenSkill.UprootAndThrow();
                isSkill = true;
            }
            else if (Input.GetKeyDown(KeyCode.K) && Manager.GreenCoolDown[3] == 0)
            {
                GreenSkill.Teleport();
                isSkill = true;
            }
        }
        // True when the key of a ready skill was pressed and its entry point was called.
        return isSkill;
    }
    private bool RedCast()
    {
        bool isSkill = false;
        if (!Manager.LockRedMove)
        {
            // Red uses keypad 1 to 4 for the same four slots.
            if (Input.GetKeyDown(KeyCode.Keypad1) && Manager.RedCoolDown[0] == 0)
            {
                RedSkill.PerformDig();
                isSkill = true;
            }
            else if (Input.GetKeyDown(KeyCode.Keypad2) && Manager.RedCoolDown[1] == 0)
            {
                RedSkill.PlantTree();
                isSkill = true;
            }
            else if (Input.GetKeyDown(KeyCode.Keypad3) && Manager.RedCoolDown[2] == 0)
            {
                RedSkill.UprootAndThrow();
                isSkill = true;
            }
            else if (Input.GetKeyDown(KeyCode.Keypad4) && Manager.RedCoolDown[3] == 0)
            {
                RedSkill.Teleport();
                isSkill = true;
            }
        }
        return isSkill;
    }
}
