CREATE TABLE images (
    image_id INTEGER PRIMARY KEY,
    imagehash TEXT NOT NULL UNIQUE,
    imagedata BLOB NOT NULL
);

CREATE TABLE tags (
    tag_id INTEGER PRIMARY KEY,
    tag TEXT NOT NULL UNIQUE
);

CREATE TABLE bookmarks (
    id INTEGER PRIMARY KEY,
    name TEXT NOT NULL,
    address TEXT NOT NULL,
    image_id INTEGER NOT NULL DEFAULT -1,
    launch_count INTEGER NOT NULL DEFAULT 0,
    last_access DATETIME
);

CREATE TABLE tagging (
    tag_id INTEGER NOT NULL,
    bookmark_id INTEGER NOT NULL,
    PRIMARY KEY (tag_id, bookmark_id)
);

CREATE TABLE trial (
    started DATETIME NOT NULL
);

-- A deleted bookmark or tag takes its tagging rows with it.
CREATE TRIGGER bookmark_deleted AFTER DELETE ON bookmarks
BEGIN
    DELETE FROM tagging WHERE bookmark_id = OLD.id;
END;

CREATE TRIGGER tag_deleted AFTER DELETE ON tags
BEGIN
    DELETE FROM tagging WHERE tag_id = OLD.tag_id;
END;
