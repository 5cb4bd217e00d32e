using UnityEngine;

// 挂在模型下的影子片；底座上的复制品会删掉它
public class WidgetShadow : MonoBehaviour
{
}
