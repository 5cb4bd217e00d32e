/*
 * ShowBar toggles the whole bar GameObject, which hides or shows everything under it.
 */
using UnityEngine;

namespace Assets.GameLogic.GameModules.CharacterModule
{
    // 角色头顶的名字和血条
    public class CharacterBar : MonoBehaviour
    {
        public void ShowBar(bool show)
        {
            gameObject.SetActive(show);
        }
    }
}
