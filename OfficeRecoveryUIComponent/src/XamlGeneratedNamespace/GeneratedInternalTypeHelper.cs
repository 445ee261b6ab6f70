/*
 * Helper produced by the WPF build for the XAML loader. It lets markup in this assembly create
 * instances, get and set properties, create delegates and attach events on non-public types and
 * members through reflection running in this assembly. Each method simply forwards its call to
 * reflection.
 */
namespace XamlGeneratedNamespace
{
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public sealed class GeneratedInternalTypeHelper : global::System.Windows.Markup.InternalTypeHelper
    {
        /// <summary>
        /// Each method is kept out of line so the reflection call runs from its own frame in this
        /// assembly.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override object CreateInstance(global::System.Type type, global::System.Globalization.CultureInfo culture)
        {
            // Includes NonPublic so internal types with non-public constructors can still be built
            // from markup.
            return global::System.Activator.CreateInstance(type, (global::System.Reflection.BindingFlags.CreateInstance |
                            (global::System.Reflection.BindingFlags.Instance |
                            (global::System.Reflection.BindingFlags.Public |
                            global::System.Reflection.BindingFlags.NonPublic))),
                        null, null, culture);
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override object GetPropertyValue(global::System.Reflection.PropertyInfo propertyInfo, object target, global::System.Globalization.CultureInfo culture)
        {
            // Binding flags of 0 mean default binding with no index arguments.
            return propertyInfo.GetValue(target, ((global::System.Reflection.BindingFlags)(0)), null, null, culture);
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void SetPropertyValue(global::System.Reflection.PropertyInfo propertyInfo, object target, object value, global::System.Globalization.CultureInfo culture)
        {
            propertyInfo.SetValue(target, value, ((global::System.Reflection.BindingFlags)(0)), null, null, culture);
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override global::System.Delegate CreateDelegate(global::System.Type delegateType, object target, string handler)
        {
            // Calls a non-public instance method named _CreateDelegate that must exist on the
            // target's type. If it does not, InvokeMember throws.
            return ((global::System.Delegate)(target.GetType().InvokeMember("_CreateDelegate", (global::System.Reflection.BindingFlags.InvokeMethod |
                                (global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance)), 
                            null, target, new object[] {
                                delegateType,
                                handler})));
        }
        
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void AddEventHandler(global::System.Reflection.EventInfo eventInfo, object target, global::System.Delegate handler)
        {
            eventInfo.AddEventHandler(target, handler);
        }
    }
}
