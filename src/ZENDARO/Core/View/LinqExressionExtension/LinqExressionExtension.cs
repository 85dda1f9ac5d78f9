/*
 * Reads the member name out of a lambda such as x => x.Name, so property names can be given
 * without string literals.
 */
using System;
using System.Linq.Expressions;
using System.Text;

namespace ZENDARO.Core.View.LinqExressionExtension
{
    public static class LinqExressionExtension
    {
        public static string GetPropertyName<T>(Expression<Func<T, object>> lambdaExpression)
        {
            MemberExpression me = null;
            // A value-type member is boxed to object, so x => x.Count with an int Count has a
            // Convert body around the member access; unwrapping it still yields "Count".
            if (lambdaExpression.Body.NodeType == ExpressionType.Convert)
            {
                // The cast is required for value types.
                me = ((UnaryExpression)lambdaExpression.Body).Operand as MemberExpression;
            }
            else if (lambdaExpression.Body.NodeType == ExpressionType.MemberAccess)
            {
                me = lambdaExpression.Body as MemberExpression;
            }

            // Any body that is not a member access, such as x => x.ToString(), throws an
            // ArgumentException here.
            if (me == null)
            {
                throw new ArgumentException("Not a member access", "member");
            }

            return me.Member.Name;              
        }

        /// <summary>
        /// Same lookup as the static overload, but callable as an extension, so T is taken from the
        /// static type of the instance.
        /// </summary>
        public static string GetPropertyName<T>(this T source, Expression<Func<T, object>> lambdaExpression)
        {
            MemberExpression me = null;
            if (lambdaExpression.Body.NodeType == ExpressionType.Convert)
            {
                // The cast is required for value types.
                me = ((UnaryExpression)lambdaExpression.Body).Operand as MemberExpression;
            }
            else if (lambdaExpression.Body.NodeType == ExpressionType.MemberAccess)
            {
                me = lambdaExpression.Body as MemberExpression;
            }

            if (me == null)
            {
                throw new ArgumentException("Not a member access", "member");
            }

            return me.Member.Name;
        }
    }
}
