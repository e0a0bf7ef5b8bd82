using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    /// <summary>
    ///     Contains extensions for collections of manifest.
    /// </summary>
    public static class ManifestCollectionExtender
    {
        /// <summary>
        ///     Tries to find printout which best fits for argument model version.
        /// </summary>
        /// <param name="collection">Collection of manifest.</param>
        /// <param name="modelVersion">Target model version.</param>
        /// <returns>The best fitting printout or null if nothing found.</returns>
        public static PrintoutManifest TryFindBestPrintoutForModel(this IEnumerable<PrintoutManifest> collection, SignificantVersion modelVersion)
        {
            return
                TryFindBestPrintoutForModel(collection, x => x, modelVersion);
        }
        
        /// <summary>
        ///     Tries to find printout which best fits for argument model version.
        /// </summary>
        /// <param name="collection">Collection of manifest of object containing manifest.</param>
        /// <param name="getFunction">Function to get manifest printout.</param>
        /// <param name="modelVersion">Target model version.</param>
        /// <typeparam name="TContainer">Type of container.</typeparam>
        /// <returns>The best fitting printout or null if nothing found.</returns>
        public static TContainer TryFindBestPrintoutForModel<TContainer>(
            this IEnumerable<TContainer> collection,
            Func<TContainer, PrintoutManifest> getFunction,
            SignificantVersion modelVersion)
            where TContainer : class
        {
            if(collection == null)
                throw new ArgumentNullException(nameof(collection));
            if(getFunction == null)
                throw new ArgumentNullException(nameof(getFunction));

            // GroupBy reads the whole source, so every element is checked for null before any
            // result is chosen. The model version is x and the manifest version is y, so only
            // manifests with the same major and an equal or lower minor qualify. Example: for
            // model 2.5.0, 2.5.3 scores 3 and 2.4.0 scores 1000, while 2.6.0 and 3.5.0 are
            // dropped; the 2.5.3 group wins.
            var printouts = collection
                .Do(x =>
                    {
                        if (x == null)
                            throw new ArgumentException("Collection contains null element");
                        if(getFunction(x) == null)
                            throw new InvalidOperationException("Function returned null for collection element");
                    })
                .GroupBy(x => PrintoutModelVersionsComparer.VersionDifferenceLevel(modelVersion, getFunction(x).ModelVersion))
                .Where(x => x.Key < Int32.MaxValue)
                .OrderBy(x => x.Key)
                .FirstOrDefault();

            // Null when the collection is empty or every element is incompatible.
            if (printouts == null)
                return null;

            // Within the best group the highest PrintoutVersion wins; on a tie the stable sort
            // keeps the earlier element in source order.
            return printouts
                .OrderByDescending(x => getFunction(x).PrintoutVersion)
                .FirstOrDefault();
        }

        /// <summary>
        ///     Does specified action for each collection element.
        /// </summary>
        /// <param name="collection">Collection.</param>
        /// <param name="action">Action to perform.</param>
        /// <typeparam name="T">Type of collection element.</typeparam>
        /// <returns>Collection elements. </returns>
        public static IEnumerable<T> Do<T>(this IEnumerable<T> collection, Action<T> action)
        {
            // Because this is an iterator, these checks run on the first enumeration, not at the
            // call.
            if(collection == null)
                throw new ArgumentNullException(nameof(collection));
            if(action == null)
                throw new ArgumentNullException(nameof(action));

            foreach (var item in collection)
            {
                action(item);
                yield return item;
            }
        }
    }
}
