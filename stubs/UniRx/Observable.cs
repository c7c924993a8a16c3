// Stand-in for the UniRx library: the frame stream EveryUpdate (pumped by the stand-in engine's
// loop) and the operators the game calls, each handed on to System.Reactive.
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(observer =>
            {
                long count = 0;
                bool alive = true;
                Action pump = () => { if (alive) observer.OnNext(count++); };
                UnityEngine.Engine.everyUpdate.Add(pump);
                return Disposable.Create(() => { alive = false; UnityEngine.Engine.everyUpdate.Remove(pump); });
            });
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector) { return Rx.Select(source, selector); }
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.Where(source, predicate); }
        public static IObservable<T> First<T>(this IObservable<T> source) { return Rx.Take(source, 1); }
        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) { return Rx.TakeUntil(source, other); }
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) { return ObservableExtensions.Subscribe(source, onNext); }
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes the subscription when the game object is destroyed.</summary>
        public static T AddTo<T>(this T disposable, UnityEngine.GameObject gameObject) where T : IDisposable
        {
            UnityEngine.Engine.OnDestroyed(gameObject, disposable.Dispose);
            return disposable;
        }
    }
}
