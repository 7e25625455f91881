namespace CompositeTextAnalyzer.QueryAnalyzer
{
    /// <summary>
    /// Fans one directory request out to every subscribed handler; the analyzer subscribes its
    /// processFiles, so a call to retrieveFiles runs the whole scan for that pass.
    /// </summary>
    class DirectoryExplorer
    {

        /**  
	     * This is the delegate of explore directory.
	     * It takes the directory path and a flag telling
	     * whether meta-data files are explored.
	     */
        public delegate void exploreFiles(string dirPath,bool isMetaDataFile);

        /**  
	     * This is the explore Directory event.
	     * This points to one of the methods of the 
	     * subscribers.
	     */ 
        public exploreFiles explorer; 

        //This method subscribes to the explorer event.
        public void  subscribe(exploreFiles explorer) 
	    {
		    // Adding with += keeps earlier subscribers, so subscribing the same handler twice
		    // makes each directory get scanned twice.
		    this.explorer += explorer;
	    }

	    public void retrieveFiles(string dirPath, bool isMetaDataFile)
        {
            // With no subscriber the call does nothing, so retrieveFiles on an unsubscribed
            // explorer returns silently.
            if(explorer != null)
            {
                explorer(dirPath, isMetaDataFile);
            }
        }
        
    }
}
