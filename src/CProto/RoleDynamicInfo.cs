/*
 * Dynamic role data, holding only the role id here.
 */
namespace CProto
{
    // 角色的动态信息
    public class RoleDynamicInfo
    {
        public uint m_dwRoleID;
    }
}
