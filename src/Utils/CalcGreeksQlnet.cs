/*
 * Prices one vanilla option with QLNet and returns its price, an implied vol when asked for, and
 * Greeks. Calc builds a Black-Scholes-Merton process on flat curves from changeable quotes, picks
 * an engine, and holds a static lock for the whole run, because the evaluation date is
 * process-wide. Each Greek comes from the engine if the engine gives it. Otherwise it comes from
 * bumping the spot, vol or rate quote and repricing, or, for theta, from moving the evaluation
 * date by one day. Any exception inside the lock comes back as an error code and message on the
 * result instead of being thrown.
 */
using System;
using OmmBase.Models;
using QLNet;

namespace OmmBase.Utils
{
    public static class CalcGreeksQlnet
    {
        // QLNet keeps the evaluation date in one global setting
        private static readonly object EvaluationDateLock = new object();

        /// <summary>
        /// Prices a vanilla option on a Black-Scholes-Merton process with a flat dividend yield, rate and vol.
        /// pricingModel: 1 = Cox-Ross-Rubinstein binomial tree; otherwise analytic Black-Scholes for European
        /// and the Barone-Adesi-Whaley approximation for American exercise (exerciseStyle 0 European, 1 American).
        /// Greeks that an engine does not give are taken by finite differences.
        /// maturityTime: the number of time steps of the binomial tree from today to maturity (150 at the caller).
        /// </summary>
        public static PriceAndGreeks Calc(int pricingModel, int exerciseStyle, bool isCall, double underlyingPrice,
            double strike, double dividend, double riskFreeRate, double vol, DateTime expiryDate, int dayCounter,
            DateTime today, int maturityTime, double optionPrice, GreeksOutputType greeksOutputType)
        {
            // None returns null before any pricing is done.
            if (greeksOutputType == GreeksOutputType.None) return null;
            // Vol starts as the input vol and is replaced only when an implied vol is solved.
            var result = new PriceAndGreeks {Strike = strike, IsCall = isCall, Vol = vol};
            lock (EvaluationDateLock)
            {
                // QLNet Date takes day, month and year, so the time of day in today is dropped.
                var evaluationDate = new Date(today.Day, today.Month, today.Year);
                try
                {
                    Settings.setEvaluationDate(evaluationDate);
                    var dc = GetDayCounter(dayCounter);
                    var spotQuote = new SimpleQuote(underlyingPrice);
                    // A vol of zero or less falls back to 0.2 so the process can be built. That
                    // same value is the starting guess of the implied-vol solve, while result.Vol
                    // still reports the input value.
                    var volQuote = new SimpleQuote(vol > 0 ? vol : 0.2);
                    var rateQuote = new SimpleQuote(riskFreeRate);
                    // The dividend curve is built from a plain number, so only the spot, vol and
                    // rate quotes can be bumped later. All curves use zero settlement days, so
                    // their reference date follows the evaluation date.
                    var process = new BlackScholesMertonProcess(new Handle<Quote>(spotQuote),
                        new Handle<YieldTermStructure>(new FlatForward(0, new NullCalendar(), dividend, dc)),
                        new Handle<YieldTermStructure>(new FlatForward(0, new NullCalendar(), rateQuote, dc)),
                        new Handle<BlackVolTermStructure>(new BlackConstantVol(0, new NullCalendar(), new Handle<Quote>(volQuote), dc)));
                    var expiry = new Date(expiryDate.Day, expiryDate.Month, expiryDate.Year);
                    // American exercise runs from the evaluation date to expiry. Any exerciseStyle
                    // other than 1 is priced as European.
                    Exercise exercise = exerciseStyle == 1 ? new AmericanExercise(evaluationDate, expiry) : new EuropeanExercise(expiry);
                    var option = new VanillaOption(new PlainVanillaPayoff(isCall ? Option.Type.Call : Option.Type.Put, strike), exercise);
                    IPricingEngine engine;
                    // Any pricingModel other than 1 chooses the engine by exercise style.
                    if (pricingModel == 1) engine = new BinomialVanillaEngine<CoxRossRubinstein>(process, maturityTime);
                    else if (exerciseStyle == 1) engine = new BaroneAdesiWhaleyApproximationEngine(process);
                    else engine = new AnalyticEuropeanEngine(process);
                    option.setPricingEngine(engine);

                    if (greeksOutputType.HasFlag(GreeksOutputType.Vol))
                    {
                        // solved on the option's own engine, so that the vol gives back the option price
                        result.Vol = new Brent().solve(new PriceAtVol(option, volQuote, optionPrice), 1.0e-7, volQuote.value(), 0.01, 4.0);
                        // The solver leaves the quote at its last trial value, so the quote is set
                        // to the solved vol before pricing and computing Greeks.
                        volQuote.setValue(result.Vol);
                    }

                    result.Price = option.NPV();
                    // Only the exact Price flag stops here. Price combined with Vol, or any other
                    // value, goes on to compute all five Greeks.
                    if (greeksOutputType == GreeksOutputType.Price) return result;

                    // Bump sizes are 0.01% of spot for delta and 0.1% for gamma. For example, spot
                    // 3000 gives h 0.3 for delta and h 3 for gamma.
                    result.Delta = Greek(option.delta, () => FirstDerivative(option, spotQuote, underlyingPrice * 1.0e-4));
                    result.Gamma = Greek(option.gamma, () => SecondDerivative(option, spotQuote, underlyingPrice * 1.0e-3));
                    // The vol and rate bumps are absolute (0.0001), so finite-difference vega and
                    // rho are per unit of vol and rate, not per percentage point.
                    result.Vega = Greek(option.vega, () => FirstDerivative(option, volQuote, 1.0e-4));
                    result.Rho = Greek(option.rho, () => FirstDerivative(option, rateQuote, 1.0e-4));
                    // Theta moves the global evaluation date forward one day, reprices, and
                    // restores the date, all while the lock is held. The flat curves shift with
                    // the date. The price change is divided by one day's year fraction, for
                    // example 1/365 under Actual365Fixed, so theta is per year.
                    result.Theta = Greek(option.theta, () =>
                    {
                        var nextDay = evaluationDate + 1;
                        Settings.setEvaluationDate(nextDay);
                        var nextPrice = option.NPV();
                        Settings.setEvaluationDate(evaluationDate);
                        return (nextPrice - result.Price) / dc.yearFraction(evaluationDate, nextDay);
                    });
                }
                catch (Exception e)
                {
                    result.ErrorCode = GreeksResultErrorCode.QuantLibException;
                    result.ErrorDetail = e.Message;
                }
            }

            return result;
        }

        /// <summary>
        /// The objective for Brent: it sets the shared vol quote to the trial vol and returns the
        /// option price minus the target, which is zero at the implied vol.
        /// </summary>
        private class PriceAtVol : ISolver1d
        {
            private readonly Instrument _option;
            private readonly SimpleQuote _volQuote;
            private readonly double _targetPrice;

            public PriceAtVol(Instrument option, SimpleQuote volQuote, double targetPrice)
            {
                _option = option;
                _volQuote = volQuote;
                _targetPrice = targetPrice;
            }

            public override double value(double v)
            {
                _volQuote.setValue(v);
                return _option.NPV() - _targetPrice;
            }
        }

        /// <summary>
        /// Falls back to finite differences only when the engine call throws ArgumentException. Any
        /// other exception goes up to the catch in Calc.
        /// </summary>
        private static double Greek(Func<double> fromEngine, Func<double> byFiniteDifference)
        {
            try
            {
                return fromEngine();
            }
            catch (ArgumentException)
            {
                return byFiniteDifference();
            }
        }

        // the prices with the quote at x + h and at x - h
        private static (double up, double down) Bump(Instrument option, SimpleQuote quote, double h)
        {
            var x = quote.value();
            quote.setValue(x + h);
            var up = option.NPV();
            quote.setValue(x - h);
            var down = option.NPV();
            // The quote is set back to x before returning, so each later Greek starts from the
            // unbumped value.
            quote.setValue(x);
            return (up, down);
        }

        private static double FirstDerivative(Instrument option, SimpleQuote quote, double h)
        {
            var (up, down) = Bump(option, quote, h);
            // Central difference: up 101.2, down 100.6 and h 0.3 give 0.6 / 0.6 = 1.0.
            return (up - down) / (2 * h);
        }

        private static double SecondDerivative(Instrument option, SimpleQuote quote, double h)
        {
            // mid is priced before the bump, at the unbumped quote. For example, up 10.5, mid 10
            // and down 9.7 with h 1 give 0.2.
            var mid = option.NPV();
            var (up, down) = Bump(option, quote, h);
            return (up - 2 * mid + down) / (h * h);
        }

        /// <summary>
        /// Codes 0 to 4 map to QLNet day counters, where 4 counts 252 business days a year on the
        /// China calendar. Any other code throws, and Calc returns that as an error result.
        /// </summary>
        private static DayCounter GetDayCounter(int dayCounter)
        {
            return dayCounter switch
            {
                0 => new Actual365Fixed(),
                1 => new Actual360(),
                2 => new Thirty360(Thirty360.Thirty360Convention.EurobondBasis),
                3 => new ActualActual(ActualActual.Convention.ISDA),
                4 => new Business252(new China()),
                _ => throw new NotSupportedException($"Day counter {dayCounter} not supported!")
            };
        }
    }
}
