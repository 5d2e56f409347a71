/*
 * Repeating timer built on a cancellation source: after dueTime milliseconds it runs the callback
 * on the thread pool, waits period milliseconds, and repeats until cancelled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;

namespace Portal.Controller
{
		delegate void TimerCallback(Object state);

		internal sealed class Timer : System.Threading.CancellationTokenSource, IDisposable
		{
			public Timer(TimerCallback callback, Object state, int dueTime, int period)
			{
				// Queue delay.
				Task.Delay(dueTime, this.Token)
					.ContinueWith(async (t, s) =>
						{
							var tuple = (Tuple<TimerCallback, Object>) s;

							while (true)
							{
								// Cancellation is checked only between runs, so a callback already
								// running finishes.
								if (IsCancellationRequested) break;
								await Task.Run(() => tuple.Item1(tuple.Item2));
								await Task.Delay(period);
							}
						},
						Tuple.Create(callback, state),
						System.Threading.CancellationToken.None,
						TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
						TaskScheduler.Default);
			}

			/// <summary>
			/// Hides the base Dispose, so it only cancels; calling Dispose through a
			/// CancellationTokenSource reference reaches the base instead.
			/// </summary>
			public new void Dispose()
			{
				base.Cancel();
			}
		}

	
}
