/*
 * Receives animation events for one object and plays the configured movement sound, but only when
 * the object's type is the major character.
 */
using UnityEngine;

public class AnimEventsController : MonoBehaviour {

 

    private ObjectType obType;

    public void SetObjectType(ObjectType type)
    {
        obType = type;
    }

    
    /// <summary>
    /// Called by name from animation events; it does nothing when no movesound file is configured.
    /// </summary>
    private void OnPlayMoveSound(string moveSoundtype)
    {
        string moveSoundFileName = (string)LoadConfigManager.clientGeneralConfig.GetCommonConf("movesound");
        if (string.IsNullOrEmpty(moveSoundFileName))
            return;

        switch (obType)
        {
            case ObjectType.MajorCharacter:
                GameManager.audioManager.PlayPeristSoundWithName(moveSoundtype, moveSoundFileName);
                break;
            default:
                break;
        }
    }

   
}
