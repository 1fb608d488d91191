/*
 * Compiles a reflected method into a FastInvokeHandler, so it can be called repeatedly without
 * MethodInfo.Invoke.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace QuareNor.Common
{
    /// <summary>
    /// 方法调用委托
    /// </summary>
    public delegate object FastInvokeHandler(object target, object[] paramters);

    /// <summary>
    /// 把 MethodInfo 编译成委托，免去每次反射调用
    /// </summary>
    public class FastInvoke
    {
        /// <summary>
        /// 取方法的调用委托；无返回值的方法返回 null
        /// </summary>
        public static FastInvokeHandler GetMethodInvoker(MethodInfo methodInfo)
        {
            ParameterExpression target = Expression.Parameter(typeof(object), "target");
            ParameterExpression paramters = Expression.Parameter(typeof(object[]), "paramters");
            ParameterInfo[] ps = methodInfo.GetParameters();
            Expression[] args = new Expression[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                // Each slot of the object array is cast to the parameter's declared type, unboxing
                // value types; a wrong type or too short an array fails when the delegate runs.
                args[i] = Expression.Convert(Expression.ArrayIndex(paramters, Expression.Constant(i)), ps[i].ParameterType);
            }
            // Static methods get no instance, so target is ignored for them.
            Expression instance = methodInfo.IsStatic ? null : Expression.Convert(target, methodInfo.DeclaringType);
            Expression call = Expression.Call(instance, methodInfo, args);
            // Non-void results are boxed, so a method returning int 3 yields a boxed 3.
            Expression body = methodInfo.ReturnType == typeof(void)
                ? (Expression)Expression.Block(call, Expression.Constant(null))
                : Expression.Convert(call, typeof(object));
            // Compile runs on every call to GetMethodInvoker; the returned delegate itself needs
            // no further reflection.
            return Expression.Lambda<FastInvokeHandler>(body, target, paramters).Compile();
        }
    }
}
