// Stand-in for the host application's plug-in SDK (GisCore): written from the plug-in's callers.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace GisCore
{
    public static class PropertyChangedExtensions
    {
        /// <summary>
        /// Raises PropertyChanged for the member that the lambda reads, with the object that it
        /// reads it from as the sender. Does nothing when no handler is attached.
        /// </summary>
        public static void Raise<T>(this PropertyChangedEventHandler handler, Expression<Func<T>> property)
        {
            if (handler == null) return;
            var member = (MemberExpression)property.Body;
            var sender = ((ConstantExpression)member.Expression).Value;
            handler(sender, new PropertyChangedEventArgs(member.Member.Name));
        }
    }
}
