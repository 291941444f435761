/*
 * Binder plumbing for the extension data provider, in the shape of an AIDL stub. Servers subclass
 * the abstract stub, and OnTransact dispatches incoming calls by transaction code, checks the
 * interface token and writes results into the reply. Clients call AsInterface, which returns the
 * local object when the binder is in this process and otherwise a Proxy that marshals each call
 * into parcels for Transact.
 */
using System;
using Android.Runtime;
using Android.OS;

namespace Com.Google.Android.Apps.Dashclock.Api
{
    public abstract class IDashClockDataProviderStub : Binder, IDashClockDataProvider, IInterface
    {

        /// <summary>
        /// Interface token written by the proxy and checked by the stub; if the two sides' strings
        /// differ, EnforceInterface rejects the call.
        /// </summary>
        const string descriptor = "com.google.android.apps.dashclock.api.IDashClockDataProvider";

        /// <summary>
        /// Transaction codes shared by the stub and the proxy. They start at 1, the first user
        /// transaction code, and must match the remote side's values.
        /// </summary>
        internal const int TransactionGetVisibleExtensionData = 1;
        internal const int TransactionUpdateExtensions = 2;

        public abstract JavaList GetVisibleExtensionData();

        public abstract void UpdateExtensions();

        public IDashClockDataProviderStub()
        {
            // Registers this object under the descriptor so that QueryLocalInterface in the same
            // process can return it directly.
            this.AttachInterface(this, descriptor);
        }

        /// <summary>Cast an IBinder object into an com.google.android.apps.dashclock.api.IDashClockDataProvider interface, generating a proxy if needed.</summary>
        public static IDashClockDataProvider AsInterface(IBinder obj)
        {
            if (obj == null)
                return null;
            // A non-null local interface means the binder lives in this process, so calls skip
            // marshalling; otherwise a proxy is made.
            IInterface iin = obj.QueryLocalInterface(descriptor);
            if (iin != null)
            {
                if (iin is IDashClockDataProvider)
                    return (IDashClockDataProvider)iin;
            }
            return new Proxy(obj);
        }

        public IBinder AsBinder()
        {
            return this;
        }

        protected override bool OnTransact(int code, Parcel data, Parcel reply, int flags)
        {
            switch (code)
            {
                case BinderConsts.InterfaceTransaction:
                    {
                        reply.WriteString(descriptor);
                        return true;
                    }

                case TransactionGetVisibleExtensionData:
                    {
                        data.EnforceInterface(descriptor);
                        var __result = this.GetVisibleExtensionData();
                        // The no-exception marker must come before the list, because the proxy
                        // calls ReadException before reading the payload.
                        reply.WriteNoException();
                        reply.WriteTypedList(__result);
                        return true;
                    }

                case TransactionUpdateExtensions:
                    {
                        data.EnforceInterface(descriptor);
                        this.UpdateExtensions();
                        reply.WriteNoException();
                        return true;
                    }

                default:
                    return base.OnTransact(code, data, reply, flags);
            }
        }
        public class Proxy : Java.Lang.Object, IDashClockDataProvider
        {
            IBinder remote;
            public Proxy(IBinder remote)
            {
                this.remote = remote;
            }
            public IBinder AsBinder()
            {
                return remote;
            }
            public string GetInterfaceDescriptor()
            {
                return descriptor;
            }

            public JavaList GetVisibleExtensionData()
            {
                Parcel _data = Parcel.Obtain();
                Parcel _reply = Parcel.Obtain();

                JavaList __result = null;

                try
                {
                    _data.WriteInterfaceToken(descriptor);

                    remote.Transact(TransactionGetVisibleExtensionData, _data, _reply, 0);
                    // Rethrows any exception the remote side wrote into the reply, before the list
                    // is read.
                    _reply.ReadException();
                    // Rebuilds the list from VisibleExtension parcels with its Creator, mirroring
                    // WriteTypedList on the stub side.
                    __result = (JavaList)_reply.CreateTypedArrayList(VisibleExtension.Creator);
                }
                finally
                {
                    // Both parcels go back to the pool whether the transaction succeeded or threw.
                    _reply.Recycle();
                    _data.Recycle();
                }
                return __result;
            }

            public void UpdateExtensions()
            {
                Parcel _data = Parcel.Obtain();
                Parcel _reply = Parcel.Obtain();

                try
                {
                    _data.WriteInterfaceToken(descriptor);

                    remote.Transact(TransactionUpdateExtensions, _data, _reply, 0);
                    _reply.ReadException();
                }
                finally
                {
                    _reply.Recycle();
                    _data.Recycle();
                }
            }
        }
    }
}
