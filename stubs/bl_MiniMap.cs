// Stand-in for the minimap add-on: it keeps the target it follows.
public class bl_MiniMap : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject m_Target;
}
