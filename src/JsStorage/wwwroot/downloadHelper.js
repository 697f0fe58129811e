// Saves the bytes as a file through a temporary link.
function save(bytes, downloadName, contentType) {
    const url = URL.createObjectURL(new Blob([bytes], { type: contentType }));
    const link = document.createElement("a");
    link.href = url;
    link.download = downloadName;
    link.click();
    URL.revokeObjectURL(url);
}

// Fetches the file at the URL filename and saves it; false where it can't be fetched.
export async function downloadFile(filename, downloadName, contentType) {
    const response = await fetch(filename);
    if (!response.ok)
        return false;
    save(await response.arrayBuffer(), downloadName, contentType);
    return true;
}

export async function downloadStream(streamRef, downloadName, contentType) {
    save(await streamRef.arrayBuffer(), downloadName, contentType);
    return true;
}
