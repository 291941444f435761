/*
 * Lets C# code create a Java color-picker view, read and write its color values, attach bar views
 * to it and hear about color changes, all by forwarding calls through JNI. Each managed member
 * looks up a Java method ID once, caches it, and then calls Java in one of two ways. If the object
 * is exactly ColorPicker, the call is virtual. If a managed subclass is the runtime type, the call
 * is non-virtual against the Java class. The static n_ methods and their Get...Handler factories
 * carry calls the other way: Java invokes them through registered delegates, and they find the
 * managed wrapper and call its virtual member, so C# overrides take effect. The ColorChanged event
 * sits on top of the OnColorChangedListener property: one Java-visible implementor is created, set
 * as the listener, and its Handler delegate fans each notification out to every subscriber.
 */
using System;
using Android.Runtime;

namespace Com.Pelvelia.Holocolorpicker
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']"
	[global::Android.Runtime.Register ("com/pelvelia/holocolorpicker/ColorPicker", DoNotGenerateAcw=true)]
	public class ColorPicker : global::Android.Views.View {
		/// <summary>
		/// Starts as zero and holds the Java class reference once class_ref has looked it up. It is
		/// passed by ref to FindClass so that one lookup result is stored and shared by every
		/// member.
		/// </summary>
		internal new static IntPtr java_class_handle;
		internal new static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/pelvelia/holocolorpicker/ColorPicker", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class that the non-virtual branch of each member calls into when
		/// GetType() differs from ThresholdType.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Every member compares GetType() with this type to choose between a virtual JNI call and
		/// a non-virtual one.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (ColorPicker); }
		}

		/// <summary>
		/// The runtime uses this to wrap a Java object that already exists; transfer says whether
		/// the wrapper takes over the JNI reference or only borrows it.
		/// </summary>
		protected ColorPicker (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached JNI method ID of the one-argument Java constructor; it stays zero until a plain
		/// ColorPicker is first built from C#.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/constructor[@name='ColorPicker' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public ColorPicker (global::Android.Content.Context p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given IntPtr.Zero, so a nonzero Handle here means a Java
			// peer is already attached to this wrapper, and creating another Java object would
			// leave two peers.
			if (Handle != IntPtr.Zero)
				return;


			// For a managed subclass, the Java object is created from the subclass's own Java type
			// using the signature string. The cached ID belongs to the base Java class and would
			// build the wrong class, so it is not used here.
			if (GetType () != typeof (ColorPicker)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", new JValue (p0)),
						JniHandleOwnership.TransferLocalRef);
				// Creation is split into allocation and constructor call, with SetHandle in
				// between. This way any overridden callbacks that Java runs during its constructor
				// can already find this wrapper through Handle.
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", new JValue (p0));
				return;
			}

			// Base-class path: look up <init> once, and let later plain ColorPicker constructions
			// reuse the cached ID.
			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, new JValue (p0)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, new JValue (p0));
		}

		/// <summary>
		/// Cached ID for the (Context, AttributeSet) Java constructor, which is used when the view
		/// is built with XML attributes.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/constructor[@name='ColorPicker' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public ColorPicker (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the one-argument constructor: a peer that is already attached is kept
			// as it is.
			if (Handle != IntPtr.Zero)
				return;


			// A subclass goes through its own Java type; see the one-argument constructor for why
			// the cached ID is skipped.
			if (GetType () != typeof (ColorPicker)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", new JValue (p0), new JValue (p1));
				return;
			}

			// Lazily fills the two-argument constructor ID, then allocates, attaches and runs the
			// constructor in that order.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, new JValue (p0), new JValue (p1)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Cached ID for the three-argument Java constructor; the int is passed to Java unchanged
		/// as the third argument.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/constructor[@name='ColorPicker' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public ColorPicker (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1, int p2)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java peer already exists for this wrapper.
			if (Handle != IntPtr.Zero)
				return;


			// Subclass path; all three arguments are forwarded through the signature-based
			// overload.
			if (GetType () != typeof (ColorPicker)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", new JValue (p0), new JValue (p1), new JValue (p2)),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", new JValue (p0), new JValue (p1), new JValue (p2));
				return;
			}

			// Base path with the ID cached on first use; the order of StartCreateInstance,
			// SetHandle and FinishCreateInstance matches the other constructors.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, new JValue (p0), new JValue (p1), new JValue (p2)),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, new JValue (p0), new JValue (p1), new JValue (p2));
		}

		/// <summary>
		/// Cached delegate that Java calls for getColor. It is created at most once, on the first
		/// request.
		/// </summary>
		static Delegate cb_getColor;
#pragma warning disable 0169
		/// <summary>
		/// This factory is the one named in the Register attribute on Color's getter. The runtime
		/// asks it for the callback when it binds a managed subclass's native methods.
		/// </summary>
		static Delegate GetGetColorHandler ()
		{
			if (cb_getColor == null)
				cb_getColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetColor);
			return cb_getColor;
		}

		/// <summary>
		/// Java-to-managed entry point. The this pointer is borrowed from the Java caller
		/// (DoNotTransfer), and reading the virtual Color lets a C# override supply the value.
		/// </summary>
		static int n_GetColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Color;
		}
#pragma warning restore 0169

		static Delegate cb_setColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Builds and caches the delegate for setColor the same way as the getter.
		/// </summary>
		static Delegate GetSetColor_IHandler ()
		{
			if (cb_setColor_I == null)
				cb_setColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetColor_I);
			return cb_setColor_I;
		}

		/// <summary>
		/// Assigns through the virtual Color setter so that an override in a managed subclass sees
		/// colors that Java code sets.
		/// </summary>
		static void n_SetColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Color = p0;
		}
#pragma warning restore 0169

		static Delegate cb_getOldCenterColor;
#pragma warning disable 0169
		/// <summary>
		/// Delegate factory for getOldCenterColor, cached after the first call.
		/// </summary>
		static Delegate GetGetOldCenterColorHandler ()
		{
			if (cb_getOldCenterColor == null)
				cb_getOldCenterColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetOldCenterColor);
			return cb_getOldCenterColor;
		}

		/// <summary>
		/// Returns the virtual OldCenterColor to the Java caller.
		/// </summary>
		static int n_GetOldCenterColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OldCenterColor;
		}
#pragma warning restore 0169

		static Delegate cb_setOldCenterColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Delegate factory for setOldCenterColor, cached after the first call.
		/// </summary>
		static Delegate GetSetOldCenterColor_IHandler ()
		{
			if (cb_setOldCenterColor_I == null)
				cb_setOldCenterColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetOldCenterColor_I);
			return cb_setOldCenterColor_I;
		}

		/// <summary>
		/// Routes a Java setOldCenterColor call into the virtual C# setter.
		/// </summary>
		static void n_SetOldCenterColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OldCenterColor = p0;
		}
#pragma warning restore 0169

		static Delegate cb_getOnColorChangedListener;
#pragma warning disable 0169
		/// <summary>
		/// Delegate factory for getOnColorChangedListener; its return type is IntPtr because Java
		/// receives an object reference.
		/// </summary>
		static Delegate GetGetOnColorChangedListenerHandler ()
		{
			if (cb_getOnColorChangedListener == null)
				cb_getOnColorChangedListener = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetOnColorChangedListener);
			return cb_getOnColorChangedListener;
		}

		/// <summary>
		/// ToLocalJniHandle turns the managed listener into a JNI local reference, which the Java
		/// caller then owns.
		/// </summary>
		static IntPtr n_GetOnColorChangedListener (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.OnColorChangedListener);
		}
#pragma warning restore 0169

		static Delegate cb_setOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_;
#pragma warning disable 0169
		/// <summary>
		/// Delegate factory for the listener setter, cached after the first call.
		/// </summary>
		static Delegate GetSetOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_Handler ()
		{
			if (cb_setOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_ == null)
				cb_setOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_);
			return cb_setOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_;
		}

		/// <summary>
		/// Both incoming pointers are borrowed. The listener handle is wrapped as
		/// IOnColorChangedListener, which can produce an invoker for Java-side implementations,
		/// before it is assigned.
		/// </summary>
		static void n_SetOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListener p0 = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnColorChangedListener = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for getColor and setColor are cached separately because each accessor may run
		/// first.
		/// </summary>
		static IntPtr id_getColor;
		static IntPtr id_setColor_I;
		public virtual int Color {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='getColor' and count(parameter)=0]"
			[Register ("getColor", "()I", "GetGetColorHandler")]
			get {
				// A thread that still sees zero here only repeats the lookup of the same method.
				if (id_getColor == IntPtr.Zero)
					id_getColor = JNIEnv.GetMethodID (class_ref, "getColor", "()I");
				// Example: for a plain ColorPicker, Color calls getColor virtually. For class
				// MyPicker : ColorPicker whose override returns base.Color, the else branch calls
				// Java's getColor non-virtually, so control does not loop back into
				// MyPicker.Color. That branch looks up the ID on every call.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getColor);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getColor", "()I"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='setColor' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setColor", "(I)V", "GetSetColor_IHandler")]
			set {
				// Lazy lookup of setColor; the int reaches Java as-is through JValue.
				if (id_setColor_I == IntPtr.Zero)
					id_setColor_I = JNIEnv.GetMethodID (class_ref, "setColor", "(I)V");
				// Chooses virtual or non-virtual dispatch, using the same rule as the getter.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setColor_I, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setColor", "(I)V"), new JValue (value));
			}
		}

		static IntPtr id_getOldCenterColor;
		static IntPtr id_setOldCenterColor_I;
		/// <summary>
		/// Property over getOldCenterColor and setOldCenterColor; it follows the same caching and
		/// dispatch pattern as Color.
		/// </summary>
		public virtual int OldCenterColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='getOldCenterColor' and count(parameter)=0]"
			[Register ("getOldCenterColor", "()I", "GetGetOldCenterColorHandler")]
			get {
				// Caches the getOldCenterColor ID on first read.
				if (id_getOldCenterColor == IntPtr.Zero)
					id_getOldCenterColor = JNIEnv.GetMethodID (class_ref, "getOldCenterColor", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getOldCenterColor);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOldCenterColor", "()I"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='setOldCenterColor' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setOldCenterColor", "(I)V", "GetSetOldCenterColor_IHandler")]
			set {
				// Caches the setOldCenterColor ID on first write.
				if (id_setOldCenterColor_I == IntPtr.Zero)
					id_setOldCenterColor_I = JNIEnv.GetMethodID (class_ref, "setOldCenterColor", "(I)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setOldCenterColor_I, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOldCenterColor", "(I)V"), new JValue (value));
			}
		}

		static IntPtr id_getOnColorChangedListener;
		static IntPtr id_setOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_;
		/// <summary>
		/// The Java listener property. Assigning it directly replaces the object that the
		/// ColorChanged event installs.
		/// </summary>
		public virtual global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListener OnColorChangedListener {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='getOnColorChangedListener' and count(parameter)=0]"
			[Register ("getOnColorChangedListener", "()Lcom/pelvelia/holocolorpicker/ColorPicker$OnColorChangedListener;", "GetGetOnColorChangedListenerHandler")]
			get {
				// Looks up and caches the listener getter ID.
				if (id_getOnColorChangedListener == IntPtr.Zero)
					id_getOnColorChangedListener = JNIEnv.GetMethodID (class_ref, "getOnColorChangedListener", "()Lcom/pelvelia/holocolorpicker/ColorPicker$OnColorChangedListener;");
				// Java returns a new local reference, so TransferLocalRef hands it to the wrapper
				// that GetObject returns, and the wrapper then releases it.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListener> (JNIEnv.CallObjectMethod  (Handle, id_getOnColorChangedListener), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListener> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getOnColorChangedListener", "()Lcom/pelvelia/holocolorpicker/ColorPicker$OnColorChangedListener;")), JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='setOnColorChangedListener' and count(parameter)=1 and parameter[1][@type='com.pelvelia.holocolorpicker.ColorPicker.OnColorChangedListener']]"
			[Register ("setOnColorChangedListener", "(Lcom/pelvelia/holocolorpicker/ColorPicker$OnColorChangedListener;)V", "GetSetOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_Handler")]
			set {
				// Caches the setter ID. The ColorChanged remove accessor passes null through here
				// to detach the listener.
				if (id_setOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_ == IntPtr.Zero)
					id_setOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_ = JNIEnv.GetMethodID (class_ref, "setOnColorChangedListener", "(Lcom/pelvelia/holocolorpicker/ColorPicker$OnColorChangedListener;)V");
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setOnColorChangedListener_Lcom_pelvelia_holocolorpicker_ColorPicker_OnColorChangedListener_, new JValue (value));
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnColorChangedListener", "(Lcom/pelvelia/holocolorpicker/ColorPicker$OnColorChangedListener;)V"), new JValue (value));
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to addOpacityBar.
		/// </summary>
		static Delegate cb_addOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_;
#pragma warning disable 0169
		static Delegate GetAddOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_Handler ()
		{
			if (cb_addOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_ == null)
				cb_addOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_);
			return cb_addOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_;
		}

		/// <summary>
		/// Wraps the borrowed bar handle as an OpacityBar and calls the virtual AddOpacityBar, so a
		/// managed override is used.
		/// </summary>
		static void n_AddOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Pelvelia.Holocolorpicker.OpacityBar p0 = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.OpacityBar> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddOpacityBar (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for addOpacityBar, filled on first use.
		/// </summary>
		static IntPtr id_addOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='addOpacityBar' and count(parameter)=1 and parameter[1][@type='com.pelvelia.holocolorpicker.OpacityBar']]"
		[Register ("addOpacityBar", "(Lcom/pelvelia/holocolorpicker/OpacityBar;)V", "GetAddOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_Handler")]
		public virtual void AddOpacityBar (global::Com.Pelvelia.Holocolorpicker.OpacityBar p0)
		{
			// Passes the bar's Java handle to addOpacityBar, dispatched virtually or non-virtually
			// by the ThresholdType rule.
			if (id_addOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_ == IntPtr.Zero)
				id_addOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_ = JNIEnv.GetMethodID (class_ref, "addOpacityBar", "(Lcom/pelvelia/holocolorpicker/OpacityBar;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_addOpacityBar_Lcom_pelvelia_holocolorpicker_OpacityBar_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addOpacityBar", "(Lcom/pelvelia/holocolorpicker/OpacityBar;)V"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for Java calls to addSVBar.
		/// </summary>
		static Delegate cb_addSVBar_Lcom_pelvelia_holocolorpicker_SVBar_;
#pragma warning disable 0169
		static Delegate GetAddSVBar_Lcom_pelvelia_holocolorpicker_SVBar_Handler ()
		{
			if (cb_addSVBar_Lcom_pelvelia_holocolorpicker_SVBar_ == null)
				cb_addSVBar_Lcom_pelvelia_holocolorpicker_SVBar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddSVBar_Lcom_pelvelia_holocolorpicker_SVBar_);
			return cb_addSVBar_Lcom_pelvelia_holocolorpicker_SVBar_;
		}

		/// <summary>
		/// Wraps the borrowed handle as SVBar and calls the virtual AddSVBar.
		/// </summary>
		static void n_AddSVBar_Lcom_pelvelia_holocolorpicker_SVBar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Pelvelia.Holocolorpicker.SVBar p0 = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.SVBar> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddSVBar (p0);
		}
#pragma warning restore 0169

		static IntPtr id_addSVBar_Lcom_pelvelia_holocolorpicker_SVBar_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='addSVBar' and count(parameter)=1 and parameter[1][@type='com.pelvelia.holocolorpicker.SVBar']]"
		[Register ("addSVBar", "(Lcom/pelvelia/holocolorpicker/SVBar;)V", "GetAddSVBar_Lcom_pelvelia_holocolorpicker_SVBar_Handler")]
		public virtual void AddSVBar (global::Com.Pelvelia.Holocolorpicker.SVBar p0)
		{
			// Lazily caches the addSVBar ID, then forwards the bar object to Java.
			if (id_addSVBar_Lcom_pelvelia_holocolorpicker_SVBar_ == IntPtr.Zero)
				id_addSVBar_Lcom_pelvelia_holocolorpicker_SVBar_ = JNIEnv.GetMethodID (class_ref, "addSVBar", "(Lcom/pelvelia/holocolorpicker/SVBar;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_addSVBar_Lcom_pelvelia_holocolorpicker_SVBar_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addSVBar", "(Lcom/pelvelia/holocolorpicker/SVBar;)V"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for Java calls to addSaturationBar.
		/// </summary>
		static Delegate cb_addSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_;
#pragma warning disable 0169
		static Delegate GetAddSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_Handler ()
		{
			if (cb_addSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_ == null)
				cb_addSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_);
			return cb_addSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_;
		}

		/// <summary>
		/// Wraps the borrowed handle as SaturationBar and calls the virtual AddSaturationBar.
		/// </summary>
		static void n_AddSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Pelvelia.Holocolorpicker.SaturationBar p0 = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.SaturationBar> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddSaturationBar (p0);
		}
#pragma warning restore 0169

		static IntPtr id_addSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='addSaturationBar' and count(parameter)=1 and parameter[1][@type='com.pelvelia.holocolorpicker.SaturationBar']]"
		[Register ("addSaturationBar", "(Lcom/pelvelia/holocolorpicker/SaturationBar;)V", "GetAddSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_Handler")]
		public virtual void AddSaturationBar (global::Com.Pelvelia.Holocolorpicker.SaturationBar p0)
		{
			// Lazily caches the addSaturationBar ID and forwards the bar, following the same
			// dispatch rule as Color.
			if (id_addSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_ == IntPtr.Zero)
				id_addSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_ = JNIEnv.GetMethodID (class_ref, "addSaturationBar", "(Lcom/pelvelia/holocolorpicker/SaturationBar;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_addSaturationBar_Lcom_pelvelia_holocolorpicker_SaturationBar_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addSaturationBar", "(Lcom/pelvelia/holocolorpicker/SaturationBar;)V"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for Java calls to addValueBar.
		/// </summary>
		static Delegate cb_addValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_;
#pragma warning disable 0169
		static Delegate GetAddValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_Handler ()
		{
			if (cb_addValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_ == null)
				cb_addValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_);
			return cb_addValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_;
		}

		/// <summary>
		/// Wraps the borrowed handle as ValueBar and calls the virtual AddValueBar.
		/// </summary>
		static void n_AddValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Pelvelia.Holocolorpicker.ValueBar p0 = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ValueBar> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.AddValueBar (p0);
		}
#pragma warning restore 0169

		static IntPtr id_addValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='addValueBar' and count(parameter)=1 and parameter[1][@type='com.pelvelia.holocolorpicker.ValueBar']]"
		[Register ("addValueBar", "(Lcom/pelvelia/holocolorpicker/ValueBar;)V", "GetAddValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_Handler")]
		public virtual void AddValueBar (global::Com.Pelvelia.Holocolorpicker.ValueBar p0)
		{
			// Lazily caches the addValueBar ID and forwards the bar to Java.
			if (id_addValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_ == IntPtr.Zero)
				id_addValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_ = JNIEnv.GetMethodID (class_ref, "addValueBar", "(Lcom/pelvelia/holocolorpicker/ValueBar;)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_addValueBar_Lcom_pelvelia_holocolorpicker_ValueBar_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "addValueBar", "(Lcom/pelvelia/holocolorpicker/ValueBar;)V"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for Java calls to changeOpacityBarColor.
		/// </summary>
		static Delegate cb_changeOpacityBarColor_I;
#pragma warning disable 0169
		static Delegate GetChangeOpacityBarColor_IHandler ()
		{
			if (cb_changeOpacityBarColor_I == null)
				cb_changeOpacityBarColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_ChangeOpacityBarColor_I);
			return cb_changeOpacityBarColor_I;
		}

		/// <summary>
		/// Forwards the int argument to the virtual C# method.
		/// </summary>
		static void n_ChangeOpacityBarColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ChangeOpacityBarColor (p0);
		}
#pragma warning restore 0169

		static IntPtr id_changeOpacityBarColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='changeOpacityBarColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("changeOpacityBarColor", "(I)V", "GetChangeOpacityBarColor_IHandler")]
		public virtual void ChangeOpacityBarColor (int p0)
		{
			// Caches the changeOpacityBarColor ID and passes the int through unchanged.
			if (id_changeOpacityBarColor_I == IntPtr.Zero)
				id_changeOpacityBarColor_I = JNIEnv.GetMethodID (class_ref, "changeOpacityBarColor", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_changeOpacityBarColor_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "changeOpacityBarColor", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for Java calls to changeSaturationBarColor.
		/// </summary>
		static Delegate cb_changeSaturationBarColor_I;
#pragma warning disable 0169
		static Delegate GetChangeSaturationBarColor_IHandler ()
		{
			if (cb_changeSaturationBarColor_I == null)
				cb_changeSaturationBarColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_ChangeSaturationBarColor_I);
			return cb_changeSaturationBarColor_I;
		}

		/// <summary>
		/// Forwards the int argument to the virtual ChangeSaturationBarColor.
		/// </summary>
		static void n_ChangeSaturationBarColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ChangeSaturationBarColor (p0);
		}
#pragma warning restore 0169

		static IntPtr id_changeSaturationBarColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='changeSaturationBarColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("changeSaturationBarColor", "(I)V", "GetChangeSaturationBarColor_IHandler")]
		public virtual void ChangeSaturationBarColor (int p0)
		{
			// Caches the changeSaturationBarColor ID and passes the int through unchanged.
			if (id_changeSaturationBarColor_I == IntPtr.Zero)
				id_changeSaturationBarColor_I = JNIEnv.GetMethodID (class_ref, "changeSaturationBarColor", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_changeSaturationBarColor_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "changeSaturationBarColor", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for Java calls to changeValueBarColor.
		/// </summary>
		static Delegate cb_changeValueBarColor_I;
#pragma warning disable 0169
		static Delegate GetChangeValueBarColor_IHandler ()
		{
			if (cb_changeValueBarColor_I == null)
				cb_changeValueBarColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_ChangeValueBarColor_I);
			return cb_changeValueBarColor_I;
		}

		/// <summary>
		/// Forwards the int argument to the virtual ChangeValueBarColor.
		/// </summary>
		static void n_ChangeValueBarColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ChangeValueBarColor (p0);
		}
#pragma warning restore 0169

		static IntPtr id_changeValueBarColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='changeValueBarColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("changeValueBarColor", "(I)V", "GetChangeValueBarColor_IHandler")]
		public virtual void ChangeValueBarColor (int p0)
		{
			// Caches the changeValueBarColor ID and passes the int through unchanged.
			if (id_changeValueBarColor_I == IntPtr.Zero)
				id_changeValueBarColor_I = JNIEnv.GetMethodID (class_ref, "changeValueBarColor", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_changeValueBarColor_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "changeValueBarColor", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Cached delegate for Java calls to setNewCenterColor.
		/// </summary>
		static Delegate cb_setNewCenterColor_I;
#pragma warning disable 0169
		static Delegate GetSetNewCenterColor_IHandler ()
		{
			if (cb_setNewCenterColor_I == null)
				cb_setNewCenterColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetNewCenterColor_I);
			return cb_setNewCenterColor_I;
		}

		/// <summary>
		/// Forwards the int argument to the virtual SetNewCenterColor.
		/// </summary>
		static void n_SetNewCenterColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Pelvelia.Holocolorpicker.ColorPicker __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetNewCenterColor (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setNewCenterColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/class[@name='ColorPicker']/method[@name='setNewCenterColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setNewCenterColor", "(I)V", "GetSetNewCenterColor_IHandler")]
		public virtual void SetNewCenterColor (int p0)
		{
			// Caches the setNewCenterColor ID and passes the int through unchanged.
			if (id_setNewCenterColor_I == IntPtr.Zero)
				id_setNewCenterColor_I = JNIEnv.GetMethodID (class_ref, "setNewCenterColor", "(I)V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setNewCenterColor_I, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setNewCenterColor", "(I)V"), new JValue (p0));
		}

		/// <summary>
		/// Weakly holds the one implementor shared by all ColorChanged subscribers, so this field
		/// does not keep it alive on its own. EventHelper builds a new implementor when the
		/// reference is empty or its target has been collected.
		/// </summary>
		WeakReference weak_implementor___SetOnColorChangedListener;
		/// <summary>
		/// Event view of the Java listener: any number of C# handlers share a single Java listener
		/// object.
		/// </summary>
		public event EventHandler<ColorChangedEventArgs> ColorChanged {
			add {
				// On the first subscription, or after the implementor has gone, EventHelper
				// creates one, sets it as OnColorChangedListener and then adds the handler. Later
				// subscriptions only add to Handler.
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListener, global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListenerImplementor>(
						ref weak_implementor___SetOnColorChangedListener,
						__CreateIOnColorChangedListenerImplementor,
						__v => OnColorChangedListener = __v,
						__h => __h.Handler += value);
			}
			// Subtracts the handler from the implementor.
			remove {
				// Once __IsEmpty reports that no handlers remain, the Java listener is set to null
				// so Java stops calling the implementor.
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListener, global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListenerImplementor>(
						ref weak_implementor___SetOnColorChangedListener,
						global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListenerImplementor.__IsEmpty,
						__v => OnColorChangedListener = null,
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Passes this picker as sender, so handlers receive it as the first argument of every
		/// ColorChanged call.
		/// </summary>
		private IOnColorChangedListenerImplementor __CreateIOnColorChangedListenerImplementor ()
		{
			return new IOnColorChangedListenerImplementor (this);
		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/interface[@name='ColorPicker.OnColorChangedListener']"
		[Register ("com/pelvelia/holocolorpicker/ColorPicker$OnColorChangedListener", "", "Com.Pelvelia.Holocolorpicker.ColorPicker/IOnColorChangedListenerInvoker")]
		public interface IOnColorChangedListener : IJavaObject, IDisposable {

			// Metadata.xml XPath method reference: path="/api/package[@name='com.pelvelia.holocolorpicker']/interface[@name='ColorPicker.OnColorChangedListener']/method[@name='onColorChanged' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("onColorChanged", "(I)V", "GetOnColorChanged_IHandler:Com.Pelvelia.Holocolorpicker.ColorPicker/IOnColorChangedListenerInvoker, HoloColorPicker")]
			void OnColorChanged (int p0);

		}

		/// <summary>
		/// Lets C# call a listener that was implemented in Java; the interface's Register attribute
		/// names this invoker for that purpose.
		/// </summary>
		[Register ("com/pelvelia/holocolorpicker/ColorPicker$OnColorChangedListener", DoNotGenerateAcw=true)]
		internal class IOnColorChangedListenerInvoker : global::Java.Lang.Object, IOnColorChangedListener {

			/// <summary>
			/// Interface class reference that Validate uses to type-check incoming handles. It is
			/// resolved once, when the type initializes.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/pelvelia/holocolorpicker/ColorPicker$OnColorChangedListener");

			/// <summary>
			/// Global reference to the handle's concrete Java class; OnColorChanged looks up its
			/// method ID on this class.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Validate runs before the base constructor, so a handle of the wrong Java type throws
			/// InvalidCastException before any wrapping takes place.
			/// </summary>
			public IOnColorChangedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				// The local class reference is promoted to a global one so it outlives the current
				// JNI frame; the local reference is then freed.
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Returns the concrete class, not the interface.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (IOnColorChangedListenerInvoker); }
			}

			/// <summary>
			/// Static helper that resolves or creates the managed wrapper for a Java listener
			/// handle.
			/// </summary>
			public static IOnColorChangedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnColorChangedListener> (handle, transfer);
			}

			/// <summary>
			/// Accepts any handle whose object is an instance of the listener interface. For any
			/// other object it throws, and the message names both the actual Java class and the
			/// expected one.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.pelvelia.holocolorpicker.ColorPicker.OnColorChangedListener"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference once; zeroing it keeps a second Dispose from
			/// deleting it again.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			static Delegate cb_onColorChanged_I;
#pragma warning disable 0169
			/// <summary>
			/// Delegate factory that the interface's Register attribute names for onColorChanged
			/// callbacks.
			/// </summary>
			static Delegate GetOnColorChanged_IHandler ()
			{
				if (cb_onColorChanged_I == null)
					cb_onColorChanged_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnColorChanged_I);
				return cb_onColorChanged_I;
			}

			/// <summary>
			/// Called from Java on a managed listener implementation; it resolves the borrowed this
			/// pointer and calls OnColorChanged with the color int.
			/// </summary>
			static void n_OnColorChanged_I (IntPtr jnienv, IntPtr native__this, int p0)
			{
				global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListener __this = global::Java.Lang.Object.GetObject<global::Com.Pelvelia.Holocolorpicker.ColorPicker.IOnColorChangedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnColorChanged (p0);
			}
#pragma warning restore 0169

			/// <summary>
			/// This is an instance field rather than a static one because class_ref can be a
			/// different concrete Java class for each invoker.
			/// </summary>
			IntPtr id_onColorChanged_I;

			public void OnColorChanged (int p0)
			{
				// Looks up onColorChanged on the concrete class once per invoker, then calls it
				// virtually with the int.
				if (id_onColorChanged_I == IntPtr.Zero)
					id_onColorChanged_I = JNIEnv.GetMethodID (class_ref, "onColorChanged", "(I)V");
				JNIEnv.CallVoidMethod  (Handle, id_onColorChanged_I, new JValue (p0));
			}

		}

		/// <summary>
		/// Carries the int that Java passed to onColorChanged to ColorChanged subscribers, exposed
		/// as P0.
		/// </summary>
		public class ColorChangedEventArgs : global::System.EventArgs {

			public ColorChangedEventArgs (int p0)
			{
				this.p0 = p0;
			}

			int p0;
			public int P0 {
				get { return p0; }
			}
		}

		/// <summary>
		/// The Java class name in the Register attribute is the type Java sees when it calls this
		/// implementor as its listener.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/pelvelia/holocolorpicker/ColorPicker_OnColorChangedListenerImplementor")]
		internal sealed class IOnColorChangedListenerImplementor : global::Java.Lang.Object, IOnColorChangedListener {
			object sender;

			/// <summary>
			/// Builds the Java side with its no-argument constructor in two phases. The wrapper
			/// owns the resulting local reference through TransferLocalRef.
			/// </summary>
			public IOnColorChangedListenerImplementor (object sender)
				: base (
					JNIEnv.StartCreateInstance ("mono/com/pelvelia/holocolorpicker/ColorPicker_OnColorChangedListenerImplementor", "()V"), 
					JniHandleOwnership.TransferLocalRef)
			{
				JNIEnv.FinishCreateInstance (((global::Java.Lang.Object) this).Handle, "()V");
				// Stored so that every event raised through this implementor reports the same
				// sender, the picker that created it.
				this.sender = sender;
			}

			#pragma warning disable 0649
			/// <summary>
			/// Multicast delegate of all ColorChanged subscribers; it is null when none are left.
			/// </summary>
			public EventHandler<ColorChangedEventArgs> Handler;
			#pragma warning restore 0649

			/// <summary>
			/// Runs when Java notifies the listener. Each call creates new ColorChangedEventArgs
			/// carrying the int.
			/// </summary>
			public void OnColorChanged (int p0)
			{
				// Copies Handler to a local first, so a removal on another thread between the null
				// check and the call cannot leave a null delegate to invoke.
				var __h = Handler;
				if (__h != null)
					__h (sender, new ColorChangedEventArgs (p0));
			}

			/// <summary>
			/// Used by the event's remove accessor: returns true once the last handler is gone,
			/// which tells EventHelper to clear the Java listener.
			/// </summary>
			internal static bool __IsEmpty (IOnColorChangedListenerImplementor value)
			{
				return value.Handler == null;
			}
		}
	}
}
