using System;

namespace ZALRIREN.Framework.Core.Annotations
{
    /// <summary>
    /// 标记触发属性变更通知的方法
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
