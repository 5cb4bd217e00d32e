/*
 * Holds the guide's current step and one horizontal hint. showHorizonPrompt records the target and
 * computes a world position beside it, and setHorizonText stores the text. In this code these
 * fields are only stored.
 */
using UnityEngine;
using Assets.Core;

namespace Assets.GameLogic.GameModules.TeachingModule
{
    // 新手引导当前步骤
    public enum PromptType
    {
        _none,
        _salary,
        _welfare
    }

    // 横向提示在目标的哪一边
    public enum showMode
    {
        _right,
        _left
    }

    /// <summary>
    /// 新手引导：当前步骤由服务器设置；横向提示指向一个按钮，放在它左边或右边 offset 处。
    /// </summary>
    public class TeachingManager : Module<TeachingManager>
    {
        public PromptType Prompt = PromptType._none;
        public GameObject PromptTarget;
        public Vector3 PromptPosition;
        public string HorizonText;

        public void showHorizonPrompt(GameObject target, int offset, showMode mode)
        {
            PromptTarget = target;
            // The offset is added along world x: a target at x 2 with offset 1 gives x 3 on the
            // right and x 1 on the left. The target must not be null, since its transform is read
            // directly.
            PromptPosition = target.transform.position + new Vector3(mode == showMode._right ? offset : -offset, 0f, 0f);
        }

        public void setHorizonText(string text)
        {
            HorizonText = text;
        }
    }
}
