/*
 * Client-side proxy that forwards each Searchable operation over Java RMI. Every public method
 * packs its arguments into an object array, boxing int values as java.lang.Integer, and passes
 * them to the RemoteRef supplied at construction, together with a cached reflective Method and a
 * fixed long. The static constructor runs before any call and looks up all ten Method objects on
 * the Searchable interface, caching the parameter classes in static fields as it goes; a missing
 * class or method makes type initialization fail. Results come back as Object and are cast to the
 * declared return type. Every method applies the same exception policy: runtime and I/O exceptions
 * pass through unchanged, and any other checked exception is wrapped in UnexpectedException.
 */
using System;
using System.Runtime.CompilerServices;

#pragma warning disable 626

namespace org.apache.lucene.search
{
    /// <summary>
    /// Implements both Searchable and Remote, so code holding a Searchable reference can use this
    /// object in place of a local searcher, while every call crosses the connection held by the
    /// inherited RemoteStub.
    /// </summary>
    [global::IKVM.Attributes.SourceFileAttribute(null)]
    [global::IKVM.Attributes.ImplementsAttribute(new string[] { "org.apache.lucene.search.Searchable", "java.rmi.Remote" })]
    public sealed class RemoteSearchable_Stub : global::java.rmi.server.RemoteStub, global::org.apache.lucene.search.Searchable, global::java.rmi.Remote
    {
        // Reflective handles to the Searchable methods, filled once by the static constructor.
        // Each stub method passes exactly one of them to invoke, and the three search handles tell
        // the overloads apart by parameter list.
        private static global::java.lang.reflect.Method closeMethod;
        private static global::java.lang.reflect.Method docFreqMethod;
        private static global::java.lang.reflect.Method docFreqsMethod;
        private static global::java.lang.reflect.Method docMethod;
        private static global::java.lang.reflect.Method explainMethod;
        private static global::java.lang.reflect.Method maxDocMethod;
        private static global::java.lang.reflect.Method rewriteMethod;
        private static global::java.lang.reflect.Method searchTopDocsMethod;
        private static global::java.lang.reflect.Method searchSortedMethod;
        private static global::java.lang.reflect.Method searchCollectorMethod;
        // Class objects for parameter types, cached lazily. The null-coalescing assignments in the
        // static constructor load each one on first use and reuse it afterwards, so
        // searchableClass is resolved once although it is read ten times.
        internal static global::java.lang.Class termArrayClass;
        internal static global::java.lang.Class termClass;
        internal static global::java.lang.Class filterClass;
        internal static global::java.lang.Class hitCollectorClass;
        internal static global::java.lang.Class queryClass;
        internal static global::java.lang.Class searchableClass;
        internal static global::java.lang.Class sortClass;
        internal static global::java.lang.Class weightClass;
        // Stream version constant under the field name that Java serialization looks for; nothing
        // else in this class reads it.
        private const long serialVersionUID = 2L;

        // Resolves a class by its Java binary name. A ClassNotFoundException becomes
        // NoClassDefFoundError, an unchecked error that carries only the message and not the
        // original exception as its cause.
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::java.lang.Class classForName(string name)
        {
            try
            {
                return global::java.lang.Class.forName(name);
            }
            catch (global::java.lang.ClassNotFoundException e)
            {
                throw new global::java.lang.NoClassDefFoundError(e.getMessage());
            }
        }

        // Resolves every remote method before any instance can be used, so a mismatch between this
        // stub and the Searchable interface shows up at type initialization rather than on the
        // first remote call.
        static RemoteSearchable_Stub()
        {
            try
            {
                // Each block re-reads searchableClass through the same coalescing pattern. After
                // the first block it is already set, so the later lookups cost only the null
                // check.
                global::java.lang.Class searchable = searchableClass ?? (searchableClass = classForName("org.apache.lucene.search.Searchable"));
                // An empty Class array selects the no-argument close.
                closeMethod = searchable.getMethod("close", new global::java.lang.Class[0]);

                searchable = searchableClass ?? (searchableClass = classForName("org.apache.lucene.search.Searchable"));
                // Integer.TYPE is the class of the primitive int, so this matches doc(int) and not
                // a method taking a boxed Integer.
                docMethod = searchable.getMethod("doc", new global::java.lang.Class[] { global::java.lang.Integer.TYPE });

                searchable = searchableClass ?? (searchableClass = classForName("org.apache.lucene.search.Searchable"));
                docFreqMethod = searchable.getMethod("docFreq", new global::java.lang.Class[]
                {
                    termClass ?? (termClass = classForName("org.apache.lucene.index.Term"))
                });

                searchable = searchableClass ?? (searchableClass = classForName("org.apache.lucene.search.Searchable"));
                docFreqsMethod = searchable.getMethod("docFreqs", new global::java.lang.Class[]
                {
                    termArrayClass ?? (termArrayClass = classForName("[Lorg.apache.lucene.index.Term;"))
                });

                searchable = searchableClass ?? (searchableClass = classForName("org.apache.lucene.search.Searchable"));
                explainMethod = searchable.getMethod("explain", new global::java.lang.Class[]
                {
                    weightClass ?? (weightClass = classForName("org.apache.lucene.search.Weight")),
                    global::java.lang.Integer.TYPE
                });

                searchable = searchableClass ?? (searchableClass = classForName("org.apache.lucene.search.Searchable"));
                maxDocMethod = searchable.getMethod("maxDoc", new global::java.lang.Class[0]);

                searchable = searchableClass ?? (searchableClass = classForName("org.apache.lucene.search.Searchable"));
                rewriteMethod = searchable.getMethod("rewrite", new global::java.lang.Class[]
                {
                    queryClass ?? (queryClass = classForName("org.apache.lucene.search.Query"))
                });

                searchable = searchableClass ?? (searchableClass = classForName("org.apache.lucene.search.Searchable"));
                // The three search lookups differ only in their parameter arrays. (Weight, Filter,
                // int) selects the top-docs overload, adding Sort selects the sorted one, and
                // (Weight, Filter, HitCollector) selects the collector one. The entries must
                // follow the interface signature in order, or getMethod throws
                // NoSuchMethodException.
                searchTopDocsMethod = searchable.getMethod("search", new global::java.lang.Class[]
                {
                    weightClass ?? (weightClass = classForName("org.apache.lucene.search.Weight")),
                    filterClass ?? (filterClass = classForName("org.apache.lucene.search.Filter")),
                    global::java.lang.Integer.TYPE
                });

                searchable = searchableClass ?? (searchableClass = classForName("org.apache.lucene.search.Searchable"));
                searchSortedMethod = searchable.getMethod("search", new global::java.lang.Class[]
                {
                    weightClass ?? (weightClass = classForName("org.apache.lucene.search.Weight")),
                    filterClass ?? (filterClass = classForName("org.apache.lucene.search.Filter")),
                    global::java.lang.Integer.TYPE,
                    sortClass ?? (sortClass = classForName("org.apache.lucene.search.Sort"))
                });

                searchable = searchableClass ?? (searchableClass = classForName("org.apache.lucene.search.Searchable"));
                searchCollectorMethod = searchable.getMethod("search", new global::java.lang.Class[]
                {
                    weightClass ?? (weightClass = classForName("org.apache.lucene.search.Weight")),
                    filterClass ?? (filterClass = classForName("org.apache.lucene.search.Filter")),
                    hitCollectorClass ?? (hitCollectorClass = classForName("org.apache.lucene.search.HitCollector"))
                });
            }
            catch (global::java.lang.NoSuchMethodException)
            {
                // A missing method is reported as an Error with a fixed message, and the original
                // exception is not kept. Class initialization aborts, so the stub type cannot be
                // used at all.
                throw new global::java.lang.NoSuchMethodError("stub class initialization failed");
            }
        }

        // Hands the remote reference to RemoteStub, which exposes it as the ref field that every
        // method reads; the stub keeps no other per-instance state.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RemoteSearchable_Stub(global::java.rmi.server.RemoteRef rr) : base(rr)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        public void close()
        {
            try
            {
                // Null stands for an empty argument list because close takes no parameters. The
                // long constant fills invoke's per-method operation argument and is different in
                // each method. The result is ignored because close returns void.
                base.@ref.invoke(this, closeMethod, null, -4742752445160157748L);
            }
            catch (global::java.lang.RuntimeException)
            {
                // RuntimeException and IOException are rethrown as they are, and RemoteException,
                // being an IOException, also passes through here. These catches must come before
                // the general Exception catch, which would otherwise capture them.
                throw;
            }
            catch (global::java.io.IOException)
            {
                throw;
            }
            catch (global::java.lang.Exception e)
            {
                // Any other checked exception is one the Searchable method does not declare.
                // UnexpectedException is a RemoteException, and therefore an IOException, so
                // wrapping it keeps the thrown type within the declared throws clause.
                throw new global::java.rmi.UnexpectedException("undeclared checked exception", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        public global::org.apache.lucene.document.Document doc(int i)
        {
            try
            {
                // The int argument is boxed to java.lang.Integer because invoke takes an object
                // array. The server unboxes it to match the Integer.TYPE parameter in docMethod.
                // A wrong result type from the remote side surfaces here as a cast exception,
                // which is a runtime exception and so passes through unwrapped.
                return (global::org.apache.lucene.document.Document)base.@ref.invoke(this, docMethod, new object[]
                {
                    new global::java.lang.Integer(i)
                }, -3205250690722925732L);
            }
            catch (global::java.lang.RuntimeException)
            {
                throw;
            }
            catch (global::java.io.IOException)
            {
                throw;
            }
            catch (global::java.lang.Exception e)
            {
                throw new global::java.rmi.UnexpectedException("undeclared checked exception", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        public int docFreq(global::org.apache.lucene.index.Term t)
        {
            try
            {
                // The remote int result comes back boxed as Integer and is unwrapped with
                // intValue; the single Term is sent as the only argument.
                return ((global::java.lang.Integer)base.@ref.invoke(this, docFreqMethod, new object[]
                {
                    t
                }, -7822449680410044026L)).intValue();
            }
            catch (global::java.lang.RuntimeException)
            {
                throw;
            }
            catch (global::java.io.IOException)
            {
                throw;
            }
            catch (global::java.lang.Exception e)
            {
                throw new global::java.rmi.UnexpectedException("undeclared checked exception", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        public int[] docFreqs(global::org.apache.lucene.index.Term[] tarr)
        {
            try
            {
                // The Term array is placed as one element of the argument array, so the remote
                // method receives it as its single parameter rather than as separate arguments.
                // The reply is cast straight to int[], a primitive array, with no per-element
                // unboxing.
                return (int[])base.@ref.invoke(this, docFreqsMethod, new object[]
                {
                    tarr
                }, -6962924314824234139L);
            }
            catch (global::java.lang.RuntimeException)
            {
                throw;
            }
            catch (global::java.io.IOException)
            {
                throw;
            }
            catch (global::java.lang.Exception e)
            {
                throw new global::java.rmi.UnexpectedException("undeclared checked exception", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        public global::org.apache.lucene.search.Explanation explain(global::org.apache.lucene.search.Weight w, int i)
        {
            try
            {
                // Arguments follow the order of explainMethod's parameter classes, Weight then the
                // boxed int; any other order would not match the remote signature.
                return (global::org.apache.lucene.search.Explanation)base.@ref.invoke(this, explainMethod, new object[]
                {
                    w,
                    new global::java.lang.Integer(i)
                }, -5828411204312880318L);
            }
            catch (global::java.lang.RuntimeException)
            {
                throw;
            }
            catch (global::java.io.IOException)
            {
                throw;
            }
            catch (global::java.lang.Exception e)
            {
                throw new global::java.rmi.UnexpectedException("undeclared checked exception", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        public int maxDoc()
        {
            try
            {
                // Null again means no arguments, and the count is unboxed as in docFreq.
                return ((global::java.lang.Integer)base.@ref.invoke(this, maxDocMethod, null, -2054052621300804366L)).intValue();
            }
            catch (global::java.lang.RuntimeException)
            {
                throw;
            }
            catch (global::java.io.IOException)
            {
                throw;
            }
            catch (global::java.lang.Exception e)
            {
                throw new global::java.rmi.UnexpectedException("undeclared checked exception", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        public global::org.apache.lucene.search.Query rewrite(global::org.apache.lucene.search.Query q)
        {
            try
            {
                // The return value is the object produced by the remote call, cast back to Query.
                return (global::org.apache.lucene.search.Query)base.@ref.invoke(this, rewriteMethod, new object[]
                {
                    q
                }, 6327992687997160630L);
            }
            catch (global::java.lang.RuntimeException)
            {
                throw;
            }
            catch (global::java.io.IOException)
            {
                throw;
            }
            catch (global::java.lang.Exception e)
            {
                throw new global::java.rmi.UnexpectedException("undeclared checked exception", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        public global::org.apache.lucene.search.TopDocs search(global::org.apache.lucene.search.Weight w, global::org.apache.lucene.search.Filter f, int i)
        {
            try
            {
                // No argument is checked here: w, f and the boxed result limit go out as given, in
                // the order of searchTopDocsMethod's parameters.
                return (global::org.apache.lucene.search.TopDocs)base.@ref.invoke(this, searchTopDocsMethod, new object[]
                {
                    w,
                    f,
                    new global::java.lang.Integer(i)
                }, -851074451725023257L);
            }
            catch (global::java.lang.RuntimeException)
            {
                throw;
            }
            catch (global::java.io.IOException)
            {
                throw;
            }
            catch (global::java.lang.Exception e)
            {
                throw new global::java.rmi.UnexpectedException("undeclared checked exception", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        public global::org.apache.lucene.search.TopFieldDocs search(global::org.apache.lucene.search.Weight w, global::org.apache.lucene.search.Filter f, int i, global::org.apache.lucene.search.Sort s)
        {
            try
            {
                // Same as the unsorted overload with the Sort appended last, matching the fourth
                // parameter of searchSortedMethod; the reply is cast to TopFieldDocs.
                return (global::org.apache.lucene.search.TopFieldDocs)base.@ref.invoke(this, searchSortedMethod, new object[]
                {
                    w,
                    f,
                    new global::java.lang.Integer(i),
                    s
                }, 587843085215608570L);
            }
            catch (global::java.lang.RuntimeException)
            {
                throw;
            }
            catch (global::java.io.IOException)
            {
                throw;
            }
            catch (global::java.lang.Exception e)
            {
                throw new global::java.rmi.UnexpectedException("undeclared checked exception", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        [global::IKVM.Attributes.ThrowsAttribute(new string[] { "java.io.IOException" })]
        public void search(global::org.apache.lucene.search.Weight w, global::org.apache.lucene.search.Filter f, global::org.apache.lucene.search.HitCollector hc)
        {
            try
            {
                // The remote method is void, so invoke's result is discarded; the collector is
                // passed as the third argument like any other object.
                base.@ref.invoke(this, searchCollectorMethod, new object[]
                {
                    w,
                    f,
                    hc
                }, -5970991905374566433L);
            }
            catch (global::java.lang.RuntimeException)
            {
                throw;
            }
            catch (global::java.io.IOException)
            {
                throw;
            }
            catch (global::java.lang.Exception e)
            {
                // The same wrapping as in the other methods, so all ten operations surface
                // failures to callers in one consistent way.
                throw new global::java.rmi.UnexpectedException("undeclared checked exception", e);
            }
        }
    }
}
