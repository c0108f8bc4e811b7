using System;
using System.Diagnostics;
using System.Reflection;

internal static class PropertyAccessors
{
      public static ValueAccessor<T> GetStaticAccessor<T>(Type type, string propertyName)
      {
            ArgumentGuard.NotNull((object)type, StringTable.GetString(-305503136), false);
            ArgumentGuard.NotNull(propertyName, StringTable.GetString(-305502876));
            BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.SetProperty | BindingFlags.Public;
            PropertyInfo propertyInfo = type.GetProperty(propertyName, bindingFlags, (Binder)null, typeof(T), Type.EmptyTypes, (ParameterModifier[])null);
            MethodInfo method = propertyInfo != null ? propertyInfo.GetGetMethod(true) : (MethodInfo)null;
            MethodInfo setMethod = propertyInfo?.GetSetMethod(true);
            Func<T> getInvoker = null;
            Action<T> setInvoker = null;
            if (method != (MethodInfo)null)
                  getInvoker = DelegateBinder.CreateDelegate<Func<T>>(method);
            if (setMethod != (MethodInfo)null)
                  setInvoker = DelegateBinder.CreateDelegate<Action<T>>(setMethod);
            return new ValueAccessor<T>(getInvoker, setInvoker);
      }

      public static ValueAccessor<T> GetInstanceAccessor<T>(object instance, string propertyName)
      {
            ArgumentGuard.NotNull(instance, StringTable.GetString(-305632514), false);
            ArgumentGuard.NotNull(propertyName, StringTable.GetString(-305502876));
            BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty | BindingFlags.Public;
            PropertyInfo propertyInfo = instance.GetType().GetProperty(propertyName, bindingFlags, (Binder)null, typeof(T), Type.EmptyTypes, (ParameterModifier[])null);
            MethodInfo method = propertyInfo != null ? propertyInfo.GetGetMethod(true) : (MethodInfo)null;
            MethodInfo setMethod = propertyInfo?.GetSetMethod(true);
            Func<T> getInvoker = null;
            Action<T> setInvoker = null;
            if (method != (MethodInfo)null)
                  getInvoker = DelegateBinder.CreateIDelegate<Func<T>>(instance, method);
            if (setMethod != (MethodInfo)null)
                  setInvoker = DelegateBinder.CreateIDelegate<Action<T>>(instance, setMethod);
            return new ValueAccessor<T>(getInvoker, setInvoker);
      }

      public static OwnerAccessor<TOwner, T> GetOwnerAccessor<TOwner, T>(string propertyName)
      {
            ArgumentGuard.NotNull(propertyName, StringTable.GetString(-305502876));
            BindingFlags bindingFlags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.SetProperty | BindingFlags.Public;
            PropertyInfo propertyInfo = typeof(TOwner).GetProperty(propertyName, bindingFlags, (Binder)null, typeof(T), Type.EmptyTypes, (ParameterModifier[])null);
            MethodInfo method = propertyInfo != null ? propertyInfo.GetGetMethod(true) : (MethodInfo)null;
            MethodInfo setMethod = propertyInfo?.GetSetMethod(true);
            Func<TOwner, T> getInvoker = null;
            Action<TOwner, T> setInvoker = null;
            if (method != (MethodInfo)null)
                  getInvoker = DelegateBinder.CreateDelegate<Func<TOwner, T>>(method);
            if (setMethod != (MethodInfo)null)
                  setInvoker = DelegateBinder.CreateDelegate<Action<TOwner, T>>(setMethod);
            return new OwnerAccessor<TOwner, T>(getInvoker, setInvoker);
      }

      public struct ValueAccessor<T>
      {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly Func<T> getter;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly Action<T> setter;

            internal ValueAccessor(Func<T> getter, Action<T> setter)
            {
                  this.getter = getter;
                  this.setter = setter;
            }

            public readonly Func<T> GetGetter()
            {
                  return this.getter;
            }

            public bool IsReadOnly()
            {
                  return (object)this.GetGetter() != null && (object)this.GetSetter() == null;
            }

            public readonly Action<T> GetSetter()
            {
                  return this.setter;
            }

            public T Read()
            {
                  return this.GetGetter()();
            }

            public void Write(T val)
            {
                  this.GetSetter()(val);
            }
      }

      public struct OwnerAccessor<TOwner, T>
      {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly Func<TOwner, T> getter;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly Action<TOwner, T> setter;

            internal OwnerAccessor(Func<TOwner, T> getter, Action<TOwner, T> setter)
            {
                  this.getter = getter;
                  this.setter = setter;
            }

            public readonly Func<TOwner, T> GetGetter()
            {
                  return this.getter;
            }

            public bool IsReadOnly()
            {
                  return (object)this.GetGetter() != null && (object)this.GetSetter() == null;
            }

            public readonly Action<TOwner, T> GetSetter()
            {
                  return this.setter;
            }

            public T Read(TOwner owner)
            {
                  return this.GetGetter()(owner);
            }

            public void Write(TOwner owner, T val)
            {
                  this.GetSetter()(owner, val);
            }
      }
}
