using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TELVEVIO.InfoPlatform.Core.Internal;
using TELVEVIO.InfoPlatform.Core.Runtime.Cache;

namespace TELVEVIO.InfoPlatform.Core.Runtime
{
    /// <summary>
    /// Transactions over the in-memory repository. While one is open, every change records how
    /// to undo it; an abort undoes them, newest first. Outside a transaction a change is kept at
    /// once.
    /// </summary>
    public static class Persistence
    {
        private static List<Action> s_UndoActions;
        private static List<ItemImpl> s_CreatedItems;

        public static bool IsInTransaction
        {
            get { return s_UndoActions != null; }
        }

        public static void BeginNewTransaction()
        {
            if (IsInTransaction)
            {
                throw new InvalidOperationException("A transaction is open already.");
            }
            // The built-in type system is made before, and so outside, the first transaction.
            RuntimeHelpers.RunClassConstructor(typeof(TypeRepository).TypeHandle);
            s_UndoActions = new List<Action>();
            s_CreatedItems = new List<ItemImpl>();
        }

        public static void CommitTransaction()
        {
            s_CreatedItems.ForEach(item => item.IsPersisted = true);
            s_CreatedItems.Clear();
            s_UndoActions.Clear();
        }

        public static void AbortTransaction()
        {
            for (int i = s_UndoActions.Count - 1; i >= 0; i--)
            {
                s_UndoActions[i]();
            }
            s_UndoActions.Clear();
            s_CreatedItems.Clear();
        }

        /// <summary>
        /// Ends the transaction, aborting what was not committed.
        /// </summary>
        public static void CloseTransaction()
        {
            if (IsInTransaction)
            {
                AbortTransaction();
                s_UndoActions = null;
                s_CreatedItems = null;
            }
        }

        /// <summary>
        /// Runs the action in the open transaction, or else in a new one that commits when the
        /// action returns and aborts when it throws.
        /// </summary>
        public static void ExecuteInTransaction(Action action)
        {
            if (IsInTransaction)
            {
                action();
                return;
            }
            BeginNewTransaction();
            try
            {
                action();
                CommitTransaction();
            }
            finally
            {
                CloseTransaction();
            }
        }

        internal static void RecordUndo(Action undo)
        {
            s_UndoActions?.Add(undo);
        }

        internal static void RecordCreated(ItemImpl item)
        {
            item.IsPersisted = !IsInTransaction;
            s_CreatedItems?.Add(item);
        }
    }
}
