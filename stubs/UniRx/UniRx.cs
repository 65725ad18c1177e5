// Stand-in for UniRx: subjects, reactive properties, Timer and Interval on the engine's clock
// (they fire in a later frame, never inline), the few operators the game uses, and the UI and
// pointer triggers.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UniRx
{
    public interface IObservable<T> { IDisposable Subscribe(IObserver<T> observer); }
    public interface IObserver<T> { void OnNext(T value); void OnCompleted(); }

    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    class Disposable : IDisposable
    {
        Action onDispose;
        public Disposable(Action onDispose) { this.onDispose = onDispose; }
        public void Dispose() { var a = onDispose; onDispose = null; a?.Invoke(); }
    }

    class Observer<T> : IObserver<T>
    {
        readonly Action<T> onNext; readonly Action onCompleted;
        public Observer(Action<T> onNext, Action onCompleted = null) { this.onNext = onNext; this.onCompleted = onCompleted; }
        public void OnNext(T value) => onNext(value);
        public void OnCompleted() => onCompleted?.Invoke();
    }

    class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public void OnNext(T value)
        {
            foreach (var o in observers.ToArray()) EngineLoop.guard(() => o.OnNext(value));
        }

        public void OnCompleted()
        {
            foreach (var o in observers.ToArray()) o.OnCompleted();
            observers.Clear();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new Disposable(() => observers.Remove(observer));
        }
    }

    public class ReactiveProperty<T> : IObservable<T>
    {
        T m_value;
        readonly Subject<T> changed = new Subject<T>();
        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { m_value = initialValue; }

        public T Value
        {
            get => m_value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(m_value, value)) return;
                m_value = value;
                changed.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(m_value);
            return changed.Subscribe(observer);
        }
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    public static class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime) => new AnonymousObservable<long>(o =>
            EngineLoop.schedule((float)dueTime.TotalSeconds, () => { o.OnNext(0); o.OnCompleted(); }));

        public static IObservable<long> Interval(TimeSpan period) => new AnonymousObservable<long>(o =>
        {
            long count = 0;
            IDisposable next = null;
            bool stopped = false;
            Action tick = null;
            tick = () => { if (stopped) return; next = EngineLoop.schedule((float)period.TotalSeconds, tick); o.OnNext(count++); };
            next = EngineLoop.schedule((float)period.TotalSeconds, tick);
            return new Disposable(() => { stopped = true; next?.Dispose(); });
        });

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            new AnonymousObservable<T>(o => source.Subscribe(new Observer<T>(x => { if (predicate(x)) o.OnNext(x); }, o.OnCompleted)));

        public static IObservable<T> First<T>(this IObservable<T> source) => new AnonymousObservable<T>(o =>
        {
            bool done = false;
            IDisposable sub = null;
            sub = source.Subscribe(new Observer<T>(x =>
            {
                if (done) return;
                done = true;
                o.OnNext(x);
                o.OnCompleted();
                sub?.Dispose();
            }));
            if (done) sub.Dispose();
            return sub;
        });

        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) => new AnonymousObservable<T>(o =>
        {
            float openAt = float.MinValue;
            return source.Subscribe(new Observer<T>(x =>
            {
                if (Time.time < openAt) return;
                openAt = Time.time + (float)dueTime.TotalSeconds;
                o.OnNext(x);
            }, o.OnCompleted));
        });
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            gameObject.disposeOnDestroy.Add(disposable);
            return disposable;
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button) => new AnonymousObservable<Unit>(o =>
        {
            bool live = true;
            button.onClick.AddListener(() => { if (live) o.OnNext(Unit.Default); });
            return new Disposable(() => live = false);
        });

        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle) => valueChanged(toggle.onValueChanged, () => toggle.isOn);
        public static IObservable<float> OnValueChangedAsObservable(this Slider slider) => valueChanged(slider.onValueChanged, () => slider.value);

        static IObservable<T> valueChanged<T>(UnityEngine.Events.UnityEvent<T> ev, Func<T> current) => new AnonymousObservable<T>(o =>
        {
            bool live = true;
            o.OnNext(current());
            ev.AddListener(x => { if (live) o.OnNext(x); });
            return new Disposable(() => live = false);
        });
    }
}

namespace UniRx.Triggers
{
    public class ObservablePointerClickTrigger : MonoBehaviour, IPointerClickHandler
    {
        internal readonly Subject<PointerEventData> onClick = new Subject<PointerEventData>();
        public void OnPointerClick(PointerEventData eventData) => onClick.OnNext(eventData);
    }

    public class ObservablePointerUpTrigger : MonoBehaviour, IPointerUpHandler
    {
        internal readonly Subject<PointerEventData> onUp = new Subject<PointerEventData>();
        public void OnPointerUp(PointerEventData eventData) => onUp.OnNext(eventData);
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<PointerEventData> OnPointerClickAsObservable(this Component component) =>
            (component.GetComponent<ObservablePointerClickTrigger>() ?? component.gameObject.AddComponent<ObservablePointerClickTrigger>()).onClick;

        public static IObservable<PointerEventData> OnPointerUpAsObservable(this Component component) =>
            (component.GetComponent<ObservablePointerUpTrigger>() ?? component.gameObject.AddComponent<ObservablePointerUpTrigger>()).onUp;
    }
}
